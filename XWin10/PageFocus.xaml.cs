/*
 * Focus settings page. The constructor registers three radio buttons and four checkboxes with
 * GlobalConfig.Init. Clicking a list row opens one of four setup windows and hides the hosting
 * window, which SubWindowClosed shows again. The radio buttons are saved together as one group,
 * and the other controls are saved singly from the sender.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace XWin10
{
    /// <summary>
    /// PageFocus.xaml 的交互逻辑
    /// </summary>
    public partial class PageFocus : Page
    {
        /// <summary>
        /// Hosting window, refreshed on each list click and shown again by SubWindowClosed.
        /// </summary>
        SystemWindow mMyOwner;

        public PageFocus()
        {
            InitializeComponent();

            XWin10.Common.GlobalConfig.Init(new List<Object>() { rbCloseFocus, rbOnlyPriorityNotice, rbOnlyClock, cbFocusTime, cbFocusProject, cbFocusGame, cbFocusFullScreen }, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            XWin10.Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            // The cast throws if the page is hosted by anything other than a SystemWindow.
            mMyOwner = (SystemWindow)Window.GetWindow(this);

            // The row index picks the window: 0 focus time, 1 project, 2 game, 3 full screen. An
            // index of -1 (no selection) or any other index falls to default.
            switch (((ListBox)sender).SelectedIndex)
            {
                case 0:
                    var mSetupFocusTimeWindow = new SetupFocusTimeWindow(mMyOwner);
                    mSetupFocusTimeWindow.Closed += new EventHandler(SubWindowClosed);
                    mSetupFocusTimeWindow.Show();
                    break;
                case 1:
                    var wSetupFocusProjectWindow = new SetupFocusProjectWindow(mMyOwner);
                    wSetupFocusProjectWindow.Closed += new EventHandler(SubWindowClosed);
                    wSetupFocusProjectWindow.Show();
                    break;
                case 2:
                    var wSetupFocusGameWindow = new SetupFocusGameWindow(mMyOwner);
                    wSetupFocusGameWindow.Closed += new EventHandler(SubWindowClosed);
                    wSetupFocusGameWindow.Show();
                    break;
                case 3:
                    var wSetupFocusFullScreenWindow = new SetupFocusFullScreenWindow(mMyOwner);
                    wSetupFocusFullScreenWindow.Closed += new EventHandler(SubWindowClosed);
                    wSetupFocusFullScreenWindow.Show();
                    break;
                default:
                    return;
            }

            // Hides the main window only after a setup window has opened. With no selection the
            // method returns above, so the main window stays visible.
            mMyOwner.Hide();
        }

        public void SubWindowClosed(object sender, EventArgs e)
        {
            try
            {
                // Any exception from Show is swallowed, so closing a setup window never propagates
                // an error from here.
                mMyOwner.Show();
            }
            catch 
            { }
        }


        private void btnRadioButtonSave_Click(object sender, RoutedEventArgs e)
        {
            // Saves the three radio buttons together through the four-argument overload, rather
            // than passing only the sender.
            XWin10.Common.GlobalConfig.Save(
                new List<Object>() { rbCloseFocus, rbOnlyPriorityNotice, rbOnlyClock },
                this.Title.ToString(), this.Tag.ToString(), false);
        }
    }
}
