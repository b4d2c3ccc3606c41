/*
 * Code-behind that only builds the page from its XAML when it is constructed.
 */
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageDeviceStatus.xaml 的交互逻辑
    /// </summary>
    public partial class PageDeviceStatus : Page
    {
        public PageDeviceStatus()
        {
            InitializeComponent();
        }
    }
}
