/*
 * Hosts network settings on a WPF page. The constructor registers the public/private radio buttons
 * and cbChargeByFlow with GlobalConfig.Init. The save handlers pass controls plus the page Title
 * and Tag to GlobalConfig.Save, and the home button swaps back to a new MainWindow.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;
using System;

namespace XWin10
{
    /// <summary>
    /// PageEthernetShow.xaml 的交互逻辑
    /// </summary>
    public partial class PageEthernetShow : Page
    {
        public PageEthernetShow()
        {
            InitializeComponent();
            List<Object> controlList = new List<Object>();
            controlList.Add(this.rbNetworkSetupForPublic);
            controlList.Add(this.rbNetworkSetupForPrivate);
            controlList.Add(this.cbChargeByFlow);
            GlobalConfig.Init(controlList,false);
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            // 回到主界面
            MainWindow win = new MainWindow();
            // MainWindow is reassigned before the hosting window closes, so that close is not
            // treated as closing the application's main window.
            Application.Current.MainWindow = win;
            win.Show();
            // This requires the page to be hosted in a SingleWindow, or the cast fails.
            SingleWindow win1 = (SingleWindow)Window.GetWindow(this);
            win1.Close();
        }

        private void btnIPSetup_Click(object sender, RoutedEventArgs e)
        {
            IpSetupWindow win = new IpSetupWindow();
            // ShowDialog blocks this handler until the IP setup window closes.
            win.ShowDialog();
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Title and Tag must both be set, since ToString is called on each.
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        private void gnNetworkSetupForPublicOrPrivate_Click(object sender, RoutedEventArgs e)
        {
            // Only the two radio buttons are saved here, and cbChargeByFlow is left out.
            List<Object> controlList = new List<Object>();
            controlList.Add(this.rbNetworkSetupForPublic);
            controlList.Add(this.rbNetworkSetupForPrivate);
            GlobalConfig.Save(controlList, this.Title.ToString(), this.Tag.ToString(),false);
        }
    }
}
