/*
 * Storage sense settings window opened from a SystemWindow that it keeps as parentWindows. Five
 * controls go to GlobalConfig.Init at construction. Each click or selection change saves the
 * sending control. Two home handlers exist: one opens a new MainWindow and closes both windows,
 * the other shows the parent again.
 */
using System;
using System.Windows;
using XWin10.Common;

namespace XWin10
{
    public partial class StorageFeelWindow : Window
    {
        /// <summary>
        /// Set once in the constructor; both home handlers use it, so it must not be null.
        /// </summary>
        SystemWindow parentWindows;
        public StorageFeelWindow(SystemWindow mMyOwner)
        {
            this.InitializeComponent();
            this.parentWindows = mMyOwner;
            GlobalConfig.Init(new System.Collections.Generic.List<object>() { cbStorageFeel, cbRunStorageFeelIntervalTime, cbDeleteTempFileNoUse, cbRecycleBinDelIntervalTime, cbDownFolderDelIntervalTime }, false);
        }
        #region 页面导航
        private void btnHome_Click(object sender, EventArgs e)
        {
            MainWindow mMainWindow = new MainWindow(); mMainWindow.Show();
            // The flag is set before Close so it already holds when the parent's closing runs.
            this.parentWindows.IsSwitchWindows = true; this.parentWindows.Close();
            this.Close();
        }
        #endregion

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
        /// <summary>
        /// Overload for selection changes, so combo boxes save the same way as click events.
        /// </summary>
        private void btnSave_Click(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
        /// <summary>
        /// Returns to the parent window instead of opening MainWindow, leaving the parent open.
        /// </summary>
        private void btnHome_Click(object sender, RoutedEventArgs e) { this.parentWindows.Show(); this.Close(); }
    }
}
