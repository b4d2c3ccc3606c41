/*
 * Remote settings page. The constructor registers three checkboxes with GlobalConfig.Init and
 * shows spOpen only while cbOpenRemote is checked. The advanced setup button opens
 * SetupRemoteWindow and hides the hosting window, and SubWindowClosed shows that window again when
 * the setup window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageRemote.xaml 的交互逻辑
    /// </summary>
    public partial class PageRemote : Page
    {
        SystemWindow mMyOwner;

        public PageRemote()
        {
            InitializeComponent();

            XWin10.Common.GlobalConfig.Init(new List<Object>() { cbOpenRemote, cbKeepAwakeWhenPowerOn, cbDiscoverableOnPrivateNetwork }, false);

            if (cbOpenRemote.IsChecked == true)
                spOpen.Visibility = Visibility.Visible;
            else
                spOpen.Visibility = Visibility.Collapsed;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // spOpen visibility is refreshed here on save, not when the checkbox toggles. A null
            // or false value collapses it.
            if (cbOpenRemote.IsChecked == true)
                spOpen.Visibility = Visibility.Visible;
            else
                spOpen.Visibility = Visibility.Collapsed;

            XWin10.Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        private void btnRemoteAdvancedSetup_Click(object sender, RoutedEventArgs e)
        {
            mMyOwner = (SystemWindow)Window.GetWindow(this);

            var mSetupRemoteWindow = new SetupRemoteWindow(mMyOwner);
            mSetupRemoteWindow.Closed += new EventHandler(SubWindowClosed);
            mSetupRemoteWindow.Show();
            // mMyOwner is stored before hiding so SubWindowClosed can show the same window again.
            // Any exception from that Show is swallowed.
            mMyOwner.Hide();
        }

        public void SubWindowClosed(object sender, EventArgs e)
        {
            try
            {
                mMyOwner.Show();
            }
            catch
            {
            }
        }
    }
}
