/*
 * VPN settings page. GlobalConfig.Init receives the two connection checkboxes, save passes through
 * to GlobalConfig.Save, and clicking the first list entry opens VPNAddWindow.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageVPN.xaml 的交互逻辑
    /// </summary>
    public partial class PageVPN : Page
    {
        public PageVPN()
        {
            InitializeComponent();

            List<dynamic> controls = new List<dynamic>() {
                                                           cbAllowsConnWhileTrafficCharge, cbAllowConnWhileRoaming
                                                         };
            GlobalConfig.Init(controls, false); // 初始化
        }

        /// <summary>
        /// Title and Tag are read at click time, and both must be non-null for ToString to succeed.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            if ((sender as ListBox).SelectedIndex == 0)
            {
                NetworkWindow mMyOwner = (NetworkWindow)Window.GetWindow(this);
                VPNAddWindow searchSingleWindow = new VPNAddWindow();
                // ShowDialog is modal, so this handler does not return until the add window
                // closes.
                searchSingleWindow.ShowDialog();
            }
        }
    }
}
