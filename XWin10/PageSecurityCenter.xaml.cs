/*
 * Opens SecurityCenterWindow instances and then closes the window that hosts this page. The button
 * opens one with the default title. The list picks one of seven section titles by the clicked
 * position. The host must be an UpdateWindow, and its IsSwitchWindows flag is set before Close,
 * the same way GamesWindow uses its own flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace XWin10
{
    /// <summary>
    /// PageSecurityCenter.xaml 的交互逻辑
    /// </summary>
    public partial class PageSecurityCenter : Page
    {
        public PageSecurityCenter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The default title argument matches no case in BindData, so the new window opens with no
        /// page loaded, and this page's window stays open.
        /// </summary>
        private void btnSecurityCenter_Click(object sender, RoutedEventArgs e)
        {
            XWin10.SecurityCenterWindow securityCenterWindow = new XWin10.SecurityCenterWindow();
            securityCenterWindow.Show();
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            // Positions here map to SecurityCenterWindow's list from its second entry onward:
            // index 0 opens "病毒和威胁保护", which is entry 1 there, and the home entry has no index
            // here.
            switch (((ListBox)sender).SelectedIndex)
            {
                case 0:
                    XWin10.SecurityCenterWindow securityCenterWindow0 = new XWin10.SecurityCenterWindow("病毒和威胁保护");
                    securityCenterWindow0.Show();
                    break;
                case 1:
                    XWin10.SecurityCenterWindow securityCenterWindow1 = new XWin10.SecurityCenterWindow("账户保护");
                    securityCenterWindow1.Show();
                    break;
                case 2:
                    XWin10.SecurityCenterWindow securityCenterWindow2 = new XWin10.SecurityCenterWindow("防火墙和网络保护");
                    securityCenterWindow2.Show();
                    break;
                case 3:
                    XWin10.SecurityCenterWindow securityCenterWindow3 = new XWin10.SecurityCenterWindow("应用和浏览器控制");
                    securityCenterWindow3.Show();
                    break;
                case 4:
                    XWin10.SecurityCenterWindow securityCenterWindow4 = new XWin10.SecurityCenterWindow("设备安全性");
                    securityCenterWindow4.Show();
                    break;
                case 5:
                    XWin10.SecurityCenterWindow securityCenterWindow5 = new XWin10.SecurityCenterWindow("设备性能和运行状况");
                    securityCenterWindow5.Show();
                    break;
                case 6:
                    XWin10.SecurityCenterWindow securityCenterWindow6 = new XWin10.SecurityCenterWindow("家庭选项");
                    securityCenterWindow6.Show();
                    break;
                // Index -1 (nothing selected), or any index above 6, opens no window, but the host
                // window below is still closed.
                default:
                    break;
            }

            // Precondition: this page must be hosted in an UpdateWindow, because the cast fails
            // for any other host.
            var win = (UpdateWindow)Window.GetWindow(this);
            // Set before Close to mark the close as a switch between windows, not an exit.
            win.IsSwitchWindows = true;
            win.Close();
        }
    }
}
