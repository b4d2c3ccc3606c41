/*
 * Notification settings page. After GlobalConfig.Init registers eight checkboxes, the constructor
 * sets the tbOpenNotice label from cbOpenNotice and enables spSetup only when cbReceiveNotice is
 * checked. The two Checked handlers repeat that logic on each change, so a change to the label
 * text or the enabling rule must be made in both places. Row 0 of the list opens SetupNoticeWindow
 * and hides the hosting window until it closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace XWin10
{
    public partial class PageNotice : Page
    {
        SystemWindow mMyOwner;

        public PageNotice()
        {
            InitializeComponent();

            XWin10.Common.GlobalConfig.Init(new List<Object>() { cbReceiveNotice, cbShowNoticeOnLockScreen, cbShowVoIPOnLockScreen, cbAllowNoticePlaySound, cbShowWelcomeAfterUpdate, cbCompleteDeviceSetup, cbReceiveWhenUseWindows, cbOpenNotice }, false);
            // Reads IsChecked after Init. A null (indeterminate) value counts as off, the same as
            // false.
            if (cbOpenNotice.IsChecked == true)
            {
                tbOpenNotice.Text = "开：横幅、声音";
            }
            else
            {
                tbOpenNotice.Text = "关";
            }
            // spSetup is enabled only for true; false or null disables it.
            if (cbReceiveNotice.IsChecked == true)
                spSetup.IsEnabled = true;
            else
                spSetup.IsEnabled = false;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            XWin10.Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        /// <summary>
        /// Only row 0 opens a window and hides the owner until that window closes.
        /// </summary>
        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            // The cast throws unless the hosting window is a SystemWindow.
            mMyOwner = (SystemWindow)Window.GetWindow(this);

            if (((ListBox)sender).SelectedIndex == 0)
            {
                var mSetupNoticeWindow = new SetupNoticeWindow(mMyOwner);
                mSetupNoticeWindow.Closed += new EventHandler(SubWindowClosed);
                mSetupNoticeWindow.Show();
                mMyOwner.Hide();
            }
        }

        public void SubWindowClosed(object sender, EventArgs e)
        {
            try
            {
                // Any exception from Show is swallowed.
                mMyOwner.Show();
            }
            catch
            { }
        }

        private void cbOpenNotice_Checked(object sender, RoutedEventArgs e)
        {
            // Any value other than true, including null, shows the off label.
            if (((CheckBox)sender).IsChecked == true)
            {
                tbOpenNotice.Text = "开：横幅、声音";
            }
            else
            {
                tbOpenNotice.Text = "关";
            }
        }

        private void cbReceiveNotice_Checked(object sender, RoutedEventArgs e)
        {
            if (((CheckBox)sender).IsChecked == true)
                spSetup.IsEnabled = true;
            else
                spSetup.IsEnabled = false;
        }
    }
}
