/*
 * Code-behind with no logic; the page is built from its XAML when it is constructed.
 */
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageFlightMode.xaml 的交互逻辑
    /// </summary>
    public partial class PageFlightMode : Page
    {
        public PageFlightMode()
        {
            InitializeComponent();
        }
    }
}
