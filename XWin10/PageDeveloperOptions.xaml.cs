/*
 * Loads twelve option checkboxes through GlobalConfig.Init, saves the same twelve through
 * GlobalConfig.Save, and ties the enabled state of cbDevicePortal and cbDeviceFind to
 * cbAllInstall. That dependency is applied once after Init in the constructor and again after each
 * save, so it reflects the checkbox state at those two moments only.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace XWin10
{
    /// <summary>
    /// PageDeveloperOptions.xaml 的交互逻辑
    /// </summary>
    public partial class PageDeveloperOptions : Page
    {
        public PageDeveloperOptions()
        {
            InitializeComponent();

            XWin10.Common.GlobalConfig.Init(new List<object> { cbAllInstall, cbDevicePortal, cbDeviceFind, cbFEShowExt, cbFEShowFileSystem, cbFEShowFullPath, cbFEShowOtherRunInBeginMenu, cbFEShowEmptyDrive, cbRDAllowRemoteLink, cbRDOnlyAllowRemoteLink, cbRDNoSleepWhenElectrify,cbPowerShellAllowRun} );

            // Runs after Init, so it sees whatever state Init left on cbAllInstall. Only an
            // explicit false disables the two dependent boxes; a null (indeterminate) IsChecked
            // falls to the else branch and enables them.
            if (cbAllInstall.IsChecked == false)
            {
                cbDevicePortal.IsEnabled = false;
                cbDeviceFind.IsEnabled = false;
            }
            else
            {
                cbDevicePortal.IsEnabled = true;
                cbDeviceFind.IsEnabled = true;
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Passes the same twelve controls in the same order as the constructor, then
            // re-applies the cbAllInstall rule below.
            XWin10.Common.GlobalConfig.Save(new List<object> { cbAllInstall, cbDevicePortal, cbDeviceFind, cbFEShowExt, cbFEShowFileSystem, cbFEShowFullPath, cbFEShowOtherRunInBeginMenu, cbFEShowEmptyDrive, cbRDAllowRemoteLink, cbRDOnlyAllowRemoteLink, cbRDNoSleepWhenElectrify, cbPowerShellAllowRun }, this.Title.ToString(), this.Tag.ToString(), false );

            if (cbAllInstall.IsChecked == false)
            {
                cbDevicePortal.IsEnabled = false;
                cbDeviceFind.IsEnabled = false;
            }
            else
            {
                cbDevicePortal.IsEnabled = true;
                cbDeviceFind.IsEnabled = true;
            }
        }
    }
}
