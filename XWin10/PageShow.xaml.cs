/*
 * A settings page that hands its night-mode checkbox to GlobalConfig at construction and saves
 * through GlobalConfig using the page's Title and Tag. Its two setup buttons open a zoom or
 * night-mode window and hide the hosting SystemWindow; only the night-mode window's Closed event
 * shows that host again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageShow.xaml の相互作用ロジック
    /// </summary>
    public partial class PageShow : Page
    {
        /// <summary>
        /// Host window remembered so SubWindowClosed can show it again; set only by
        /// btnNightModeSetup_Click.
        /// </summary>
        SystemWindow mMyOwner;

        /// <summary>
        /// コンストラクター
        /// </summary>
        public PageShow()
        {
            InitializeComponent();

            List<object> controls = new List<object> { cbShowNightMode };

            GlobalConfig.Init(controls, false);
        }

        #region -- イベント --

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Both Title and Tag must be non-null here, or ToString throws.
            GlobalConfig.Save(sender, Title.ToString(), this.Tag.ToString());
        }

        private void btnAdvancedZoomSetup_Click(object sender, RoutedEventArgs e)
        {
            // Cast assumes the page is hosted in a SystemWindow.
            SystemWindow myWindow = (SystemWindow)Window.GetWindow(this);
            SetupZoomWindow subWindow = new SetupZoomWindow(myWindow);

            subWindow.Show();
            myWindow.Hide();
        }

        private void btnNightModeSetup_Click(object sender, RoutedEventArgs e)
        {
            mMyOwner = (SystemWindow)Window.GetWindow(this);

            SetupNightModeWindow subWindow = new SetupNightModeWindow(mMyOwner);

            subWindow.Closed += new System.EventHandler(this.SubWindowClosed);
            subWindow.Show();
            mMyOwner.Hide();
        }

        public void SubWindowClosed(object sender, System.EventArgs e)
        {
            try
            {
                // Any exception from Show is silently swallowed.
                mMyOwner.Show();

            }
            catch
            {
            }
        }
        #endregion
    }
}
