/*
 * Shows the project focus settings. After InitializeComponent, Init loads the three project
 * controls. spSetup is visible only while cbOpenFocusWhenProject is checked, both at construction
 * and after each save click. Saves forward the sender, Title and Tag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using static XWin10.Common.GlobalConfig;

namespace XWin10
{
    /// <summary>
    /// SetupFocusProjectWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupFocusProjectWindow : Window
    {
        /// <summary>
        /// Owner window. The home handlers either show it again or flag it with IsSwitchWindows and
        /// close it.
        /// </summary>
        private SystemWindow parentWindows = null;

        public SetupFocusProjectWindow(SystemWindow mMyOwner)
        {
            InitializeComponent();
            parentWindows = mMyOwner;
            //初始化
            Init(new List<object>()
            {
                cbOpenFocusWhenProject,
                cbFocusLevelWhenProject,
                cbAutoOpenFocusWhenProject
            }, false);
            //判断
            if (cbOpenFocusWhenProject.IsChecked == true)
            {
                // A null IsChecked counts as unchecked here, because the test is == true.
                spSetup.Visibility = Visibility.Visible;
            }
            else
            {
                spSetup.Visibility = Visibility.Collapsed;
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            //设置更改
            if (cbOpenFocusWhenProject.IsChecked == true)
            {
                // Visibility is updated first, then the clicked control is saved.
                spSetup.Visibility = Visibility.Visible;
            }
            else
            {
                spSetup.Visibility = Visibility.Collapsed;
            }
            // Tag.ToString() throws if Tag is null, so the window needs a Tag.
            Save(sender, Title.ToString(), this.Tag.ToString());
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            // Replaces the owner with a new main window, closing both the owner and this window.
            MainWindow w = new MainWindow();
            w.Show();
            parentWindows.IsSwitchWindows = true;
            parentWindows.Close();
            this.Close();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            parentWindows.Show();
            this.Close();
        }
    }
}
