/*
 * Backs the system properties window. It restores the protection grid, the remote-assistance
 * checkbox and the remote-link options through GlobalConfig, opens the related modal dialogs, and
 * saves the checkbox and radio state on Apply or OK. On an open where GlobalConfig yields no
 * protection rows, it seeds three drive rows marked off and stores them with GlobalConfig.Add, so
 * later opens load them instead. The Advanced remote button is enabled only while the
 * remote-assistance checkbox is checked, both at load and on each click.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// SetupSystemWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupSystemWindow : Window
    {
        public SetupSystemWindow()
        {
            // This must come before GlobalConfig.Init, which receives the controls it creates.
            InitializeComponent();

            //绑定设置的内容
            GlobalConfig.Init(new List<object>() { datagridSystemProtectionSetup, cbAllowRemoteAssistanceThisComputer,
                rbNotAllowRemoteLinkThisComputer,rbAllowRemoteLinkThisComputer,cbOnlyAllowNetworkLevelRemote}, false);

            //判断是否已经保存保护配置
            if (this.datagridSystemProtectionSetup.Items.Count == 0)
            {
                //初始化系统保护信息
                List<KV> kvs = new List<KV>();

                // An empty grid after Init is taken to mean no protection settings were stored.
                // Each seeded row pairs a drive label with the status off.
                KV kv = new KV();
                kv.Key = "本地磁盘(C:)(系统)";           
                kv.Value = "关闭";
                kvs.Add(kv);

                KV kv2 = new KV();
                kv2.Key = "本地磁盘(D:)";              
                kv2.Value = "关闭";
                kvs.Add(kv2);

                KV kv3 = new KV();
                kv3.Key = "本地磁盘(E:)";               
                kv3.Value = "关闭";
                kvs.Add(kv3);

                // Rows go straight into ItemsSource with AutoGenerateColumns off, so no columns
                // are generated from KV's properties.
                this.datagridSystemProtectionSetup.AutoGenerateColumns = false;
                this.datagridSystemProtectionSetup.ItemsSource = kvs;

                //保存保护配置
                GlobalConfig.Add("datagridSystemProtectionSetup", "保护设置", kv.Key, kv.Value, this.Title.ToString(), this.Tag.ToString());
                // Like the call above, this stores a row under the grid's name with the window's
                // Title and Tag; both must be non-null, since ToString on null throws a
                // NullReferenceException.
                GlobalConfig.Add("datagridSystemProtectionSetup", "保护设置", kv2.Key, kv2.Value, this.Title.ToString(), this.Tag.ToString());
                GlobalConfig.Add("datagridSystemProtectionSetup", "保护设置", kv3.Key, kv3.Value, this.Title.ToString(), this.Tag.ToString());
            }

            //判断是否允许远程协助连接这台计算机
            if (cbAllowRemoteAssistanceThisComputer.IsChecked.GetValueOrDefault())
            {
                // GetValueOrDefault treats a null IsChecked as unchecked, so the Advanced button
                // starts disabled unless the restored checkbox state is true.
                this.btnRemoteAdvanced.IsEnabled = true;
            }
            else
            {
                this.btnRemoteAdvanced.IsEnabled = false;
            }
        }

        /// <summary>
        /// 设置环境变量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetupEnvironmentVariable_Click(object sender, RoutedEventArgs e)
        {
            // This opens modally and blocks until it closes; nothing in this window is refreshed
            // afterwards.
            SetupEnvironmentVariableWindow window = new SetupEnvironmentVariableWindow();
            window.ShowDialog();
        }

        #region 系统保护
        /// <summary>
        /// 设置系统保护
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetupSystemProtection_Click(object sender, RoutedEventArgs e)
        {
            // Without a selected row nothing happens; otherwise the row's key and value are handed
            // to the protection dialog.
            KV kv = (KV)datagridSystemProtectionSetup.SelectedItem;
            if (kv != null)
            {
                string key = Convert.ToString(kv.Key);
                string value = Convert.ToString(kv.Value);

                SetupSystemProtectionWindow window = new SetupSystemProtectionWindow(key, value);
                // Closed is subscribed before ShowDialog, which blocks until the dialog closes, so
                // the grid is refreshed as the dialog goes away.
                window.Closed += SetupSystemProtectionWindowClosed;
                window.ShowDialog();
            }
        }

        /// <summary>
        /// 子窗口关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SetupSystemProtectionWindowClosed(object sender, EventArgs e)
        {
            //重新绑定数据
            GlobalConfig.Init(new List<object>() { datagridSystemProtectionSetup }, false);
        }

        /// <summary>
        /// 选中按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void datagridSystemProtectionSetup_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // The button is enabled on the first selection and is not disabled again here; the
            // click handler still checks for a null selection.
            this.btnSetupSystemProtection.IsEnabled = true;
        }
        #endregion

        /// <summary>
        /// 设置计算机名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRename_Click(object sender, RoutedEventArgs e)
        {
            SetupComputerNameWindow window = new SetupComputerNameWindow();
            window.ShowDialog();
        }

        /// <summary>
        /// 设置性能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPerformance_Click(object sender, RoutedEventArgs e)
        {
            SetupPerformanceWindow window = new SetupPerformanceWindow();
            window.ShowDialog();
        }

        /// <summary>
        /// 应用配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            //保存当前窗口控件内容
            GlobalConfig.Save(new List<object>() { cbAllowRemoteAssistanceThisComputer, rbNotAllowRemoteLinkThisComputer,
                rbAllowRemoteLinkThisComputer,cbOnlyAllowNetworkLevelRemote }, this.Title.ToString(), this.Tag.ToString(), false);

            // OK saves the same four controls as Apply and then closes; the protection grid is not
            // in the saved list.
            Close();
        }

        /// <summary>
        /// 取消配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is saved here, so checkbox and radio changes made since the last Apply or OK
            // are not written.
            Close();
        }

        /// <summary>
        /// 应用配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            //保存当前窗口控件内容
            GlobalConfig.Save(new List<object>() { cbAllowRemoteAssistanceThisComputer, rbNotAllowRemoteLinkThisComputer,
                rbAllowRemoteLinkThisComputer,cbOnlyAllowNetworkLevelRemote }, this.Title.ToString(), this.Tag.ToString(), false);
        }

        /// <summary>
        /// 设置远程辅助
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRemoteAdvanced_Click(object sender, RoutedEventArgs e)
        {
            SetupRemoteAssistanceWindow window = new SetupRemoteAssistanceWindow();
            window.ShowDialog();
        }

        /// <summary>
        /// 允许远程协助连接这台计算机
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbAllowRemoteAssistanceThisComputer_Click(object sender, RoutedEventArgs e)
        {
            //判断是否允许远程协助连接这台计算机
            if (cbAllowRemoteAssistanceThisComputer.IsChecked.GetValueOrDefault())
            {
                // The same rule as at load time is applied on each click, so the Advanced button
                // follows the checkbox.
                this.btnRemoteAdvanced.IsEnabled = true;
            }
            else
            {
                this.btnRemoteAdvanced.IsEnabled = false;
            }
        }
    }
}
