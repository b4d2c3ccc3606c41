/*
 * Shows the game focus settings. It loads cbOpenFocusWhenGame, cbFocusLevelWhenGame and
 * cbAutoOpenFocusWhenGame through Init, and it hides spSetup whenever cbOpenFocusWhenGame is not
 * checked. Handlers either save the changed control with the Title and Tag, or leave this window
 * for the owner or for a new main window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using static XWin10.Common.GlobalConfig;

namespace XWin10
{
    /// <summary>
    /// SetupFocusGameWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupFocusGameWindow : Window
    {
        /// <summary>
        /// The owner is kept so that either home handler can show or close it. It stays null only
        /// if a null owner is passed.
        /// </summary>
        private SystemWindow parentWindows = null;

        public SetupFocusGameWindow(SystemWindow mMyOwner)
        {
            InitializeComponent();
            parentWindows = mMyOwner;
            //初始化
            Init(new List<object>()
            {
                cbOpenFocusWhenGame,
                cbFocusLevelWhenGame,
                cbAutoOpenFocusWhenGame
            }, false);
            //设置更改
            if (cbOpenFocusWhenGame.IsChecked == true)
            {
                // Init has already run, so IsChecked holds the loaded value. Only an exact true
                // shows the panel.
                spSetup.Visibility = Visibility.Visible;
            }
            else
            {
                spSetup.Visibility = Visibility.Collapsed;
            }
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            MainWindow w = new MainWindow();
            w.Show();
            // IsSwitchWindows is set before Close so that the owner is flagged at the moment it
            // closes.
            parentWindows.IsSwitchWindows = true;
            parentWindows.Close();
            this.Close();
        }

        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            // This selection-change overload saves without touching panel visibility.
            Save(sender, Title.ToString(), this.Tag.ToString());
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            //设置更改
            if (cbOpenFocusWhenGame.IsChecked == true)
            {
                spSetup.Visibility = Visibility.Visible;
            }
            else
            {
                spSetup.Visibility = Visibility.Collapsed;
            }
            Save(sender, Title.ToString(), this.Tag.ToString());
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            // Goes back to the existing owner rather than building a new main window.
            parentWindows.Show();
            this.Close();
        }
    }
}
