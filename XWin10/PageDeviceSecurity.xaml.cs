/*
 * A page with no code beyond InitializeComponent, which builds the layout from its XAML.
 */
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageDeviceSecurity.xaml 的交互逻辑
    /// </summary>
    public partial class PageDeviceSecurity : Page
    {
        public PageDeviceSecurity()
        {
            InitializeComponent();
        }
    }
}
