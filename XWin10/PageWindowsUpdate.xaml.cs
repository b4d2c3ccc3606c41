/*
 * Code-behind that just loads the page layout from XAML; no handlers are defined here.
 */
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageWindowsUpdate.xaml 的交互逻辑
    /// </summary>
    public partial class PageWindowsUpdate : Page
    {
        public PageWindowsUpdate()
        {
            InitializeComponent();
        }
    }
}
