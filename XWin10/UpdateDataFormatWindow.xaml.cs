/*
 * Lets the user pick date and time display formats, opened from a TimeAndLanguageWindow that it
 * keeps as its parent. Each of the four format combo boxes saves through GlobalConfig.Save when
 * its selection changes, keyed by the window's Title and Tag. It then copies the chosen item's Tag
 * into the matching text block. The home handlers either return to the parent or replace both
 * windows with a new MainWindow.
 */
namespace XWin10
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using XWin10.Common;

    public partial class UpdateDataFormatWindow : Window
    {
        /// <summary>
        /// Owner window, which the home handlers either show again or close.
        /// </summary>
        private TimeAndLanguageWindow parentWindows;

        public UpdateDataFormatWindow(TimeAndLanguageWindow mMyOwner)
        {
            this.InitializeComponent();
            this.parentWindows = mMyOwner;
            // Runs after InitializeComponent, which creates the named combo boxes passed here.
            GlobalConfig.Init(new List<Object> { cbFirstDayOfTheWeek, cbLongDate, cbShortDate, cbLongTime, cbShortTime }, false);
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            MainWindow window = new MainWindow();
            window.Show();
            // Set before the parent's Close so the flag is already in place while the parent
            // closes.
            this.parentWindows.IsSwitchWindows = true;
            this.parentWindows.Close();
            this.Close();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), this.Tag.ToString());
        }

        //Save config UI
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), this.Tag.ToString());
        }

        /// <summary>
        /// Returns to the existing parent and closes only this window, instead of opening a new
        /// MainWindow.
        /// </summary>
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            this.parentWindows.Show();
            this.Close();
        }

        private void cbShortDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), this.Tag.ToString());
            // Each item must be a ComboBoxItem with its Tag set, and that Tag string is what gets
            // copied into tbShortDate.
            ComboBoxItem item = ((ComboBox)sender).SelectedItem as ComboBoxItem;
            tbShortDate.Text = item.Tag.ToString();
        }

        private void cbLongDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), this.Tag.ToString());
            ComboBoxItem item = ((ComboBox)sender).SelectedItem as ComboBoxItem;
            tbLongDate.Text = item.Tag.ToString();
        }

        private void cbShortTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), this.Tag.ToString());
            ComboBoxItem item = ((ComboBox)sender).SelectedItem as ComboBoxItem;
            tbShortTime.Text = item.Tag.ToString();
        }

        private void cbLongTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), this.Tag.ToString());
            ComboBoxItem item = ((ComboBox)sender).SelectedItem as ComboBoxItem;
            tbLongTime.Text = item.Tag.ToString();
        }
    }
}
