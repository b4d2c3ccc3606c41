/*
 * Lets the user list, add, edit and delete user and system environment variables held through
 * GlobalConfig, shown as KV rows in two data grids. GlobalConfig.Init fills both grids in the
 * constructor and again after changes. Add and edit open AddUserEVWindow or AddSystemEVWindow as
 * modal dialogs, and the dialog's Closed event rebinds both grids. Delete passes the selected key
 * to GlobalConfig.Delete, naming the grid as the section, and then rebinds only that grid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// SetupEnvironmentVariableWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupEnvironmentVariableWindow : Window
    {
        public SetupEnvironmentVariableWindow()
        {
            // InitializeComponent must run first, because it creates the two grids that
            // GlobalConfig.Init receives next.
            InitializeComponent();

            //绑定设置的内容
            GlobalConfig.Init(new List<object>() { datagridUserEV, datagridSystemEV }, false);
        }

        #region 用户变量
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddUserEV_Click(object sender, RoutedEventArgs e)
        {
            // Add and edit share one dialog class and differ only in the key and value passed:
            // empty strings here, the selected row's pair in the edit handler.
            AddUserEVWindow window = new AddUserEVWindow("", "");
            // Closed is subscribed before ShowDialog because ShowDialog blocks until the dialog
            // closes, so a later subscription would miss the event.
            window.Closed += ChildrenWindowClosed;
            window.ShowDialog();
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEditUserEV_Click(object sender, RoutedEventArgs e)
        {
            // SelectedItem is null with no row selected, and the handler then does nothing; the
            // cast expects every row to be a KV.
            KV kv = (KV)datagridUserEV.SelectedItem;
            if (kv != null)
            {
                string key = Convert.ToString(kv.Key);
                string value = Convert.ToString(kv.Value);

                AddUserEVWindow window = new AddUserEVWindow(key, value);
                window.Closed += ChildrenWindowClosed;
                window.ShowDialog();
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelUserEV_Click(object sender, RoutedEventArgs e)
        {
            KV kv = (KV)datagridUserEV.SelectedItem;
            if (kv != null)
            {
                string key = Convert.ToString(kv.Key);
                string value = Convert.ToString(kv.Value);

                // The section passed is the grid's own name as a literal string; afterwards only
                // the user grid is rebound, because a user delete leaves the system grid's data
                // untouched.
                GlobalConfig.Delete("datagridUserEV", key);

                //重新绑定数据
                GlobalConfig.Init(new List<object>() { datagridUserEV }, false);
            }
        }

        /// <summary>
        /// 选中按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void datagridUserEV_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // Both buttons are only ever enabled in this window, so they stay on after the first
            // selection; the click handlers still guard against a null SelectedItem.
            this.btnEditUserEV.IsEnabled = true;
            this.btnDelUserEV.IsEnabled = true;
        }
        #endregion

        #region 系统变量
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddSystemEV_Click(object sender, RoutedEventArgs e)
        {
            // This follows the same flow as the user add, with the system dialog;
            // ChildrenWindowClosed refreshes both grids when it closes.
            AddSystemEVWindow window = new AddSystemEVWindow("", "");
            window.Closed += ChildrenWindowClosed;
            window.ShowDialog();
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEditSystemEV_Click(object sender, RoutedEventArgs e)
        {
            KV kv = (KV)datagridSystemEV.SelectedItem;
            if (kv != null)
            {
                string key = Convert.ToString(kv.Key);
                string value = Convert.ToString(kv.Value);

                // The selected system row's key and value go to the dialog, which reuses the add
                // dialog class.
                AddSystemEVWindow window = new AddSystemEVWindow(key, value);
                window.Closed += ChildrenWindowClosed;
                window.ShowDialog();
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelSystemEV_Click(object sender, RoutedEventArgs e)
        {
            KV kv = (KV)datagridSystemEV.SelectedItem;
            if (kv != null)
            {
                string key = Convert.ToString(kv.Key);
                string value = Convert.ToString(kv.Value);

                // This mirrors the user delete: the system grid's name is the section, and only
                // the system grid is rebound afterwards.
                GlobalConfig.Delete("datagridSystemEV", key);

                //重新绑定数据
                GlobalConfig.Init(new List<object>() { datagridSystemEV }, false);
            }
        }

        /// <summary>
        /// 选中按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void datagridSystemEV_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // As with the user buttons, nothing here disables these again once a cell has been
            // selected.
            this.btnEditSystemEV.IsEnabled = true;
            this.btnDelSystemEV.IsEnabled = true;
        }
        #endregion

        /// <summary>
        /// 子窗口关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ChildrenWindowClosed(object sender, EventArgs e)
        {
            //重新绑定数据
            GlobalConfig.Init(new List<object>() { datagridUserEV, datagridSystemEV }, false);
        }
    }
}
