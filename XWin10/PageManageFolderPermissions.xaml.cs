/*
 * Page that loads and saves one checkbox through GlobalConfig, sets the host window's title on
 * load and navigates to the protected-folder list. Its save handler passes the sender itself
 * rather than a control list, using the three-argument Save overload.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace XWin10
{
    /// <summary>
    /// PageManageFolderPermissions.xaml 的交互逻辑
    /// </summary>
    public partial class PageManageFolderPermissions : Page
    {
        public PageManageFolderPermissions()
        {
            InitializeComponent();

            XWin10.Common.GlobalConfig.Init(new List<object> { cbFolderRestrictedAccess } );
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Posted to the dispatcher so the page is inside its SecurityCenterWindow before
            // GetWindow and the cast run.
            this.Dispatcher.BeginInvoke(new Action(delegate ()
            {

                var window = (SecurityCenterWindow)Window.GetWindow(this);
                window.labelTitle.Text = "勒索软件防护";
            }
            ), null);
        }

        /// <summary>
        /// 打开受保护访问权限列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProtectedFolder_Click(object sender, RoutedEventArgs e)
        {
            // A new PageProtectedFolder is built on each click and pushed onto this page's
            // navigation journal.
            PageProtectedFolder pageProtectedFolder = new PageProtectedFolder();
            this.NavigationService.Navigate(pageProtectedFolder, null);
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Passes the control that raised the event, along with Title and Tag; both must be
            // set, since ToString is called on them.
            XWin10.Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
    }
}
