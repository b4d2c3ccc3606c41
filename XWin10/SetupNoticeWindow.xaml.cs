/*
 * Notification settings page opened from a SystemWindow. The constructor passes six checkboxes and
 * three priority radio buttons to GlobalConfig.Init, then enables the settings panel only when the
 * master notice checkbox is checked. The Save button passes only the six checkboxes to
 * GlobalConfig.Save. The radio group is passed separately whenever a priority option is checked.
 * Toggling the master checkbox enables or disables the panel at once.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// SetupNoticeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupNoticeWindow : Window
    {
        private SystemWindow parentWindows;

        public SetupNoticeWindow(SystemWindow mMyOwner)
        {
            this.InitializeComponent();
            this.parentWindows = mMyOwner;
            GlobalConfig.Init(new List<Object>() { cbOpenNotice, cbShowNoticeBanner, cbShowNoticeOperationCenter,
                cbHiddenNoticeWhenLockScreen, cbPlaySoundWhenReceive, cbNoticeCountCanBeSeen,
                rbNoticePriorityOperationCenterTop, rbNoticePriorityOperationCenterHigh, rbNoticePriorityOperationCenterNormal }, false);

            // Only exactly true enables the panel; an unset (null) state disables it.
            if (cbOpenNotice.IsChecked == true)
            {
                spSetup.IsEnabled = true;
            }
            else
            {
                spSetup.IsEnabled = false;
            }
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            MainWindow window = new MainWindow();
            window.Show();
            // Marks the parent before closing it, so the flag is already set while the parent
            // shuts down.
            parentWindows.IsSwitchWindows = true;
            this.parentWindows.Close();
            this.Close();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Only the six checkboxes go in this list; the three priority radio buttons are saved
            // by rbNoticePriority_Checked instead.
            GlobalConfig.Save(new List<Object> { cbOpenNotice, cbShowNoticeBanner, cbShowNoticeOperationCenter,
                cbHiddenNoticeWhenLockScreen, cbPlaySoundWhenReceive, cbNoticeCountCanBeSeen},
                                                this.Title.ToString(), this.Tag.ToString(), false);
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            this.parentWindows.Show();
            this.Close();
        }

        private void cbOpenNotice_Checked(object sender, RoutedEventArgs e)
        {
            // State is read from the sender, so the same handler gives the right result for both
            // checking and unchecking. The sender must be a CheckBox or the cast throws.
            if (((System.Windows.Controls.CheckBox)sender).IsChecked == true)
            {
                spSetup.IsEnabled = true;
            }
            else
            {
                spSetup.IsEnabled = false;
            }
        }

        private void rbNoticePriority_Checked(object sender, RoutedEventArgs e)
        {
            // All three radio buttons are passed together, so the option that was just cleared
            // goes along with the newly checked one.
            GlobalConfig.Save(new List<Object> { rbNoticePriorityOperationCenterTop, rbNoticePriorityOperationCenterHigh, rbNoticePriorityOperationCenterNormal },
                                                this.Title.ToString(), this.Tag.ToString(), false);
        }
    }
}
