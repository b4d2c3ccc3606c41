/*
 * Backs a settings window opened from a PersonalizeWindow, which it keeps so it can return there.
 * Its controls go to GlobalConfig.Init, and saves go through GlobalConfig.Save with the window's
 * Title and Tag. One home handler shows the owner again; the other opens a new MainWindow, marks
 * the owner with IsSwitchWindows and closes both windows.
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
    /// Interaction logic for SelectFolderOnStartWindow.xaml
    /// </summary>
    public partial class SelectFolderOnStartWindow : Window
    {
        private PersonalizeWindow parentWindows;
        public SelectFolderOnStartWindow(PersonalizeWindow mMyOwner)
        {
            InitializeComponent();

            parentWindows = mMyOwner;
            List<Object> configcontrol = new List<object> { cbFileExplorerOnStart, cbSetupOnStart, cbDocumentOnStart, cbDownOnStart, cbMusicOnStart,
                cbImageOnStart, cbVideoOnStart, cbNetworkOnStart, cbPersonalFolderOnStart };
            GlobalConfig.Init(configcontrol, false);
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            MainWindow mw = new MainWindow();
            mw.Show();
            // The flag is set before Close so it is already true while the owner closes.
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
            parentWindows.Show();
            this.Close();
        }
    }
}
