/*
 * Ethernet settings window opened from a NetworkWindow, which it keeps as its parent. On
 * construction it hands the two profile radio buttons and the flow-charging checkbox to
 * GlobalConfig. Its save handlers pass controls to GlobalConfig.Save along with the window Title
 * and Tag. Other handlers open IP setup modally or leave for the parent or main window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using XWin10;
using XWin10.Common;

namespace XWin10
{
    public partial class EthernetSetupWindow : Window
    {

        NetworkWindow parentWindows;
        public EthernetSetupWindow(NetworkWindow mMyOwner)
        {
            InitializeComponent();
            parentWindows = mMyOwner;

            GlobalConfig.Init(new List<object> { rbNetworkSetupForPublic, rbNetworkSetupForPrivate, cbChargeByFlow }, false);
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            MainWindow mainWindow = new MainWindow();
            mainWindow.Show();
            // The flag is set before the parent is closed, so it is already in place during that
            // close.
            parentWindows.IsSwitchWindows = true;
            parentWindows.Close();
            Close();
        }

        private void btnIPSetup_Click(object sender, RoutedEventArgs e)
        {
            IpSetupWindow ipSetupWindow = new IpSetupWindow();
            ipSetupWindow.ShowDialog();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), this.Tag.ToString());
        }

        /// <summary>
        /// 保存网络配置文件类型（公用或专用）
        /// </summary>
        private void gnNetworkSetupForPublicOrPrivate_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(new List<object> { rbNetworkSetupForPublic, rbNetworkSetupForPrivate }, Title.ToString(), this.Tag.ToString(), false);
        }

       
        
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            // This handler returns to the existing parent rather than opening a new main window.
            parentWindows.Show();
            Close();
        }
    }
}
