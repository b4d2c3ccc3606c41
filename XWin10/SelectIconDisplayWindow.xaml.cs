/*
 * Backs a notification-area icon settings window opened from PageTaskbar, which passes in the
 * PersonalizeWindow it hid. Controls are set up through GlobalConfig.Init, and saves pass the
 * button, Title and Tag to GlobalConfig.Save. Closing this window raises Closed, which PageTaskbar
 * handles in SubWindowClosed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// Interaction logic for SelectIconDisplayWindow.xaml
    /// </summary>
    public partial class SelectIconDisplayWindow : Window
    {
        private PersonalizeWindow parentWindows;
        public SelectIconDisplayWindow(PersonalizeWindow mMyOwner)
        {
            InitializeComponent();

            parentWindows = mMyOwner;
            List<Object> configcontrol = new List<object> { cbNoticeAreaDisplayAllIcon, cbTaskbarIconNetwork, cbTaskbarIconVolume,
            cbTaskbarIconExplorer,cbTaskbarIconSecurity,cbTaskbarIconVMware,cbTaskbarIconOneDrive,cbTaskbarIconPower,cbTaskbarIconMicrophone
            };
            GlobalConfig.Init(configcontrol, false);
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            // MainWindow is shown before both windows close; the later Close here raises Closed,
            // and SubWindowClosed then calls Show on the closed owner and catches the resulting
            // exception.
            MainWindow mw = new MainWindow();
            mw.Show();
            parentWindows.IsSwitchWindows = true;
            parentWindows.Close();
            this.Close();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            // SubWindowClosed calls Show again once this window closes, which has no effect on an
            // owner that is already visible.
            parentWindows.Show();
            this.Close();
        }
    }
}
