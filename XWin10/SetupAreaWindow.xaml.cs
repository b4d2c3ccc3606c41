/*
 * Dialog for date and time display formats. Five combo boxes are registered with GlobalConfig when
 * it opens and again after SetupAreaOtherWindow closes, and each format choice is previewed by
 * formatting the current time into a matching text block. btnApply stays disabled until a
 * selection replaces an earlier one; Apply saves the five boxes and disables the button again, OK
 * saves and closes, and Cancel closes without saving.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// SetupAreaWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupAreaWindow : Window
    {
        public SetupAreaWindow()
        {
            InitializeComponent();
            GlobalConfig.Init(new List<object>()
            {
                cbShortDate, cbLongDate,cbShortTime,cbLongTime,cbFirstDayOfTheWeek,
            });
            btnApply.IsEnabled = false;
        }
        private void btnSetupAreaOther_Click(object sender, RoutedEventArgs e)
        {
            SetupAreaOtherWindow w = new SetupAreaOtherWindow();
            // The child is made the application's MainWindow before it is shown modally.
            System.Windows.Application.Current.MainWindow = w;
            // Subscribed before ShowDialog, which blocks until the child closes; the handler then
            // registers the combo boxes again.
            w.Closed += SetupAreaOtherWindowClosed;
            w.ShowDialog();
        }
        public void SetupAreaOtherWindowClosed(Object sender, EventArgs e)
        {
            GlobalConfig.Init(new List<object>()
            {
                cbShortDate, cbLongDate,cbShortTime,cbLongTime,cbFirstDayOfTheWeek,
            });
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(new List<object>()
            {
                cbShortDate, cbLongDate,cbShortTime,cbLongTime,cbFirstDayOfTheWeek,
            },
            this.Title.ToString(), this.Tag.ToString());
            this.Close();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(new List<object>()
            {
                cbShortDate, cbLongDate,cbShortTime,cbLongTime,cbFirstDayOfTheWeek,
            },
            this.Title.ToString(), this.Tag.ToString());
            btnApply.IsEnabled = false;
        }
        /// <summary>
        /// Refreshes the preview text for each format box; cbFirstDayOfTheWeek gets no preview
        /// here.
        /// </summary>
        private void SelectionChanged_Click(object sender, SelectionChangedEventArgs e)
        {
            // Nothing removed means a first selection, such as one made while loading, so Apply
            // stays disabled.
            if (e.RemovedItems.Count > 0)
            {
                btnApply.IsEnabled = true;
            }
            DateTime thisday = DateTime.Now;
            // The null checks cover calls made while the XAML is still loading, before every named
            // field has been set.
            if (cbShortDate != null)
            {
                ComboBoxItem item = this.cbShortDate.SelectedItem as ComboBoxItem;
                if (tbShortDate != null)
                {
                    // The item's text is used as a DateTime format string; for example, content
                    // HH:mm turns 14:05:30 into 14:05.
                    this.tbShortDate.Text = thisday.ToString(item.Content.ToString());
                }
            }
            if (cbLongDate != null)
            {
                ComboBoxItem item = this.cbLongDate.SelectedItem as ComboBoxItem;
                if (tbLongDate != null)
                {
                    this.tbLongDate.Text = thisday.ToString(item.Content.ToString());
                }
            }
            if (cbShortTime != null)
            {
                ComboBoxItem item = this.cbShortTime.SelectedItem as ComboBoxItem;
                if (tbShortTime != null)
                {
                    this.tbShortTime.Text = thisday.ToString(item.Content.ToString());
                }
            }
            if (cbLongTime != null)
            {
                ComboBoxItem item = this.cbLongTime.SelectedItem as ComboBoxItem;
                if (tbLongTime != null)
                {
                    this.tbLongTime.Text = thisday.ToString(item.Content.ToString());
                }
            }
        }
    }
}
