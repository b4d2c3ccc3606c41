/*
 * Settings page for four protection checkboxes that are loaded through GlobalConfig.Init in the
 * constructor and saved through GlobalConfig.Save. On load it sets the host SecurityCenterWindow's
 * title. Two buttons navigate forward to the folder-permissions page and the exclusions page, each
 * page built anew per click.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace XWin10
{
    /// <summary>
    /// PageVirusAndThreatProtectionSetup.xaml 的交互逻辑
    /// </summary>
    public partial class PageVirusAndThreatProtectionSetup : Page
    {
        public PageVirusAndThreatProtectionSetup()
        {
            InitializeComponent();

            XWin10.Common.GlobalConfig.Init(new List<object> { cbRealtimeProtection, cbCloudProtection, cbAutoSubmitSample, cbTamperProtection });
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Deferred via the dispatcher so GetWindow finds the host after loading; the cast
            // requires that host to be a SecurityCenterWindow.
            this.Dispatcher.BeginInvoke(new Action(delegate ()
            {
                
                var window = (SecurityCenterWindow)Window.GetWindow(this);
                window.labelTitle.Text = "“病毒和威胁防护”设置";
            }
            ), null);
        }

        /// <summary>
        /// 打开受控文件夹访问
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnManageProtectedFolder_Click(object sender, RoutedEventArgs e)
        {
            // Navigate pushes this page onto the journal, so back navigation returns here.
            PageManageFolderPermissions pageTroubleshooting = new PageManageFolderPermissions();
            this.NavigationService.Navigate(pageTroubleshooting, null);
        }
        /// <summary>
        /// 打开添加/删除排除项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddAndDeleteExcludeItems_Click(object sender, RoutedEventArgs e)
        {
            PageExcludeItems pageTroubleshooting = new PageExcludeItems();
            this.NavigationService.Navigate(pageTroubleshooting, null);
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Unlike Init, which gets the four checkboxes, Save receives only the sender and the
            // page's Title and Tag.
            XWin10.Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
    }
}
