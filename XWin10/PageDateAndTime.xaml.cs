/*
 * Code-behind for a date-and-time settings page. The constructor hands the page's controls to
 * GlobalConfig.Init, and the click, selection-change and text-change handlers pass the changed
 * control, with the page's Title and Tag, to GlobalConfig.Save. Other buttons open a manual
 * date-time window, whose closing re-runs Init for tbDateTime alone, or navigate the owning
 * TimeAndLanguageWindow's frame to PageTimeArea.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    public partial class PageDateAndTime : Page
    {
        public PageDateAndTime()
        {
            InitializeComponent();

            //初始化全局参数
            GlobalConfig.Init(new List<object> { tbDateTime, cbAutoSetupTime, cbAutoSetupTimeArea, cbDisplaysOtherCalendars, cbAutoSummerTime, cbTimeArea, cbCheckTheTime, tbLastCheckTime }, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            //保存全局参数
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }

        private void btnCheckTheTime_Click(object sender, RoutedEventArgs e)
        {
            // Marks the check as done and reveals the check box before stamping the time. Save
            // then receives tbLastCheckTime, not the button, so the new stamp's control is what
            // gets passed.
            cbCheckTheTime.IsChecked = true;
            cbCheckTheTime.Visibility = Visibility.Visible;
            tbLastCheckTime.Text = DateTime.Now.ToString();

            //保存全局参数
            GlobalConfig.Save(tbLastCheckTime, Title.ToString(), Tag.ToString());
        }

        /// <summary>
        /// Selection-change overload: a selection made when nothing was selected before leaves
        /// RemovedItems empty, so only replacing an earlier choice triggers a save.
        /// </summary>
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count > 0)
            {
                //保存全局参数
                GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
            }
        }

        private void btnArea_Click(object sender, RoutedEventArgs e)
        {
            // The cast assumes the hosting window is a TimeAndLanguageWindow; any other host
            // throws InvalidCastException.
            System.Windows.Window win = Window.GetWindow(this);
            PageTimeArea page = new PageTimeArea();
            ((TimeAndLanguageWindow)win).pageFrame.Navigate(page);
        }

        private void btnManualSetupDateTime_Click(object sender, RoutedEventArgs e)
        {
            ManualSetupDateTimeWindow dig = new ManualSetupDateTimeWindow();
            // The handler is attached before Show so the close is never missed; Show is modeless
            // and returns at once.
            dig.Closed += ManualSetupDateTimeWindowClosed;
            dig.Show();
        }

        public void ManualSetupDateTimeWindowClosed(object sender, EventArgs e)
        {
            //初始化全局参数
            GlobalConfig.Init(new List<object> { tbDateTime }, false);
        }

        private void cbTimeArea_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Assumes every item is a ComboBoxItem; a null selection makes item null and throws on
            // Content.
            ComboBoxItem item = (sender as ComboBox).SelectedItem as ComboBoxItem;
            this.tbTimeArea.Text = item.Content.ToString();
        }

        /// <summary>
        /// Text-change overload: saves on every change to the text, such as each keystroke.
        /// </summary>
        private void btnSave_Click(object sender, TextChangedEventArgs e)
        {
            //保存全局参数
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }
    }
}
