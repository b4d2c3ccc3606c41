/*
 * Backs the taskbar settings page: the constructor hands its controls to GlobalConfig.Init, and
 * both save handlers pass the raising control with the page's Title and Tag to GlobalConfig.Save.
 * Two buttons each open a sub-window built around the hosting PersonalizeWindow and then hide that
 * window. SubWindowClosed, attached to each sub-window's Closed event, shows the owner again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// Interaction logic for PageTaskbar.xaml
    /// </summary>
    public partial class PageTaskbar : Page
    {
        /// <summary>
        /// Assigned from Window.GetWindow each time a sub-window opens and read by SubWindowClosed,
        /// so it stays null until one of the two buttons has run.
        /// </summary>
        private PersonalizeWindow mMyOwner;
        public PageTaskbar()
        {
            InitializeComponent();
            List<Object> configcontrol = new List<object> { cbLockTaskbar, cbHiddenTaskbarWhenDesktop, cbHiddenTaskbarWhenTablets, cbUseSmallTaskButton, cbQuickDisplayDesktop, cbNoticePowerShell,
                cbDisplayCornerMarks,cbLocationOfTaskbarOnScreen,cbMergeTaskbarButton,
                cbDisplayTaskbarOnAllMonitor,cbLocationOfTaskbarButton,cbMergeButtonOtherTaskbar,
                cbDisplayContactOnTaskbar,cbDisplayContactNumber,
                cbFriendNoticeDisplay,cbFriendNoticePlaySound,cbFriendNoticeDisplaySuggest
            };
            GlobalConfig.Init(configcontrol, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Title and Tag must be set in XAML, since calling ToString on a null one throws
            // NullReferenceException.
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        private void btnSelectIconDisplay_Click(object sender, RoutedEventArgs e)
        {
            mMyOwner = (PersonalizeWindow)Window.GetWindow(this);
            SelectIconDisplayWindow selectIconDisplayWindow = new SelectIconDisplayWindow(mMyOwner);
            selectIconDisplayWindow.Closed += SubWindowClosed;
            selectIconDisplayWindow.Show();
            mMyOwner.Hide();
        }

        private void btnOpenOrCloseSystemIcon_Click(object sender, RoutedEventArgs e)
        {
            mMyOwner = (PersonalizeWindow)Window.GetWindow(this);

            OpenOrCloseSystemIconWindow openOrCloseSystemIconWindow = new OpenOrCloseSystemIconWindow(mMyOwner);
            openOrCloseSystemIconWindow.Closed += SubWindowClosed;
            openOrCloseSystemIconWindow.Show();
            mMyOwner.Hide();
        }

        public void SubWindowClosed(object sender, EventArgs e)
        {
            // Show throws on a window that has already closed, for example when a sub-window's
            // home button closes the owner before closing itself; the empty catch drops that
            // exception.
            try
            {
                mMyOwner.Show();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does the same save as the RoutedEventArgs overload, with a signature that fits
        /// SelectionChanged events.
        /// </summary>
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
    }
}
