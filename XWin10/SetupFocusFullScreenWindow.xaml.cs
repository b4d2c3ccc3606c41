/*
 * Shows the full-screen focus settings. The constructor passes three controls and false to Init,
 * then shows the spSetup panel only while cbOpenFocusWhenFullScreen is checked. Each save handler
 * passes the sender, the window Title and the Tag to Save, so Tag must be set before any of them
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using static XWin10.Common.GlobalConfig;

namespace XWin10
{
    /// <summary>
    /// SetupFocusFullScreenWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupFocusFullScreenWindow : Window
    {
        /// <summary>
        /// Owner window received by the constructor. Both home handlers dereference it, so a null
        /// owner makes them throw.
        /// </summary>
        private SystemWindow parentWindows = null;

        public SetupFocusFullScreenWindow(SystemWindow mMyOwner)
        {
            InitializeComponent();
            parentWindows = mMyOwner;
            //初始化
            Init(new List<object>()
            {
                cbOpenFocusWhenFullScreen,
                cbFocusLevelWhenFullScreen,
                cbAutoOpenFocusWhenFullScreen
            }, false);
            //设置更改
            if (cbOpenFocusWhenFullScreen.IsChecked == true)
            {
                // This check runs after Init, so the panel follows the loaded state. A false or
                // null (indeterminate) IsChecked collapses it.
                spSetup.Visibility = Visibility.Visible;
            }
            else
            {
                spSetup.Visibility = Visibility.Collapsed;
            }
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            // Opens a new main window and sets IsSwitchWindows on the owner before closing the
            // owner and then this window.
            MainWindow w = new MainWindow();
            w.Show();
            parentWindows.IsSwitchWindows = true;
            parentWindows.Close();
            this.Close();
        }

        /// <summary>
        /// Saves straight away and leaves spSetup unchanged.
        /// </summary>
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            Save(sender, Title.ToString(), this.Tag.ToString());
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            //设置更改
            if (cbOpenFocusWhenFullScreen.IsChecked == true)
            {
                // The panel is refreshed before Save so that it matches the box the user just
                // toggled.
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
            parentWindows.Show();
            this.Close();
        }
    }
}
