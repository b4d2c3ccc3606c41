/*
 * Code-behind for a regional-format page. The constructor passes the country, format and four
 * pattern text boxes to GlobalConfig.Init, then formats the current time with each pattern as a
 * live preview. Combo changes copy the chosen item into a text block and save when an earlier
 * selection was replaced, and text edits save. The update-format button stores and hides the
 * owning TimeAndLanguageWindow and opens UpdateDataFormatWindow. When that window closes, the
 * previews are recomputed and the owner is shown again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    public partial class PageTimeArea : Page
    {
        /// <summary>
        /// Assigned only in btnUpdateDataFormat_Click; SubWindowClosed depends on it being set
        /// there first.
        /// </summary>
        private TimeAndLanguageWindow mMyOwner;
        public PageTimeArea()
        {
            InitializeComponent();

            //初始化全局参数
            GlobalConfig.Init(new List<object> { cbCountryOrRegion, cbAreaFormat, tbShortDate, tbLongDate, tbShortTime, tbLongTime }, false);

            //显示时时的日期和时间
            DateTime nowTime = DateTime.Now;
            // Runs after Init so the boxes hold the loaded patterns; e.g. the custom pattern
            // "yyyy/M/d" yields a four-digit year, then month and day without leading zeros,
            // separated by slashes.
            if (tbShortDate != null)
            {
                tbCurrentShortDate.Text = nowTime.ToString(tbShortDate.Text);
            }
            if (tbLongDate != null)
            {
                tbCurrentLongDate.Text = nowTime.ToString(tbLongDate.Text);
            }
            if (tbShortTime != null)
            {
                tbCurrentShortTime.Text = nowTime.ToString(tbShortTime.Text);
            }
            if (tbLongTime != null)
            {
                tbCurrentLongTime.Text = nowTime.ToString(tbLongTime.Text);
            }
        }

        private void cbCountryOrRegion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem item = (sender as ComboBox).SelectedItem as ComboBoxItem;
            this.tbCountryOrRegion.Text = item.Content.ToString();

            // An empty RemovedItems means no earlier selection existed, so nothing is saved in
            // that case.
            if (e.RemovedItems.Count > 0)
            {
                //保存全局参数
                GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
            }
        }

        private void cbAreaFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem item = (sender as ComboBox).SelectedItem as ComboBoxItem;
            this.tbAreaFormat.Text = item.Content.ToString();

            if (e.RemovedItems.Count > 0)
            {
                //保存全局参数
                GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
            }
        }

        /// <summary>
        /// Saves on every text change; the preview blocks are not refreshed here, only in the
        /// constructor and SubWindowClosed.
        /// </summary>
        private void btnSave_Click(object sender, TextChangedEventArgs e)
        {
            //保存全局参数
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }

        private void btnOtherDateTimeArea_Click(object sender, RoutedEventArgs e)
        {
            // Opened modeless with no close handler, so this page does nothing when it closes.
            TimeAndAreaWindow dig = new TimeAndAreaWindow();
            dig.Show();
        }

        private void btnUpdateDataFormat_Click(object sender, RoutedEventArgs e)
        {
            // Kept in the field so the close handler can show the same window again; the cast
            // throws if the host is another window type.
            mMyOwner = (TimeAndLanguageWindow)Window.GetWindow(this);
            UpdateDataFormatWindow dig = new UpdateDataFormatWindow(mMyOwner);
            // Attached before Show, and the owner is hidden only after the dialog is up.
            dig.Closed += SubWindowClosed;
            dig.Show();
            mMyOwner.Hide();
        }

        public void SubWindowClosed(object sender, EventArgs e)
        {
            // Same preview code as the constructor. An exception from a bad pattern skips the rest
            // of the block, including mMyOwner.Show, and is discarded.
            try
            {
                //显示时时的日期和时间
                DateTime nowTime = DateTime.Now;
                if (this != null)
                {
                    if (tbShortDate != null)
                    {
                        tbCurrentShortDate.Text = nowTime.ToString(tbShortDate.Text);
                    }
                    if (tbLongDate != null)
                    {
                        tbCurrentLongDate.Text = nowTime.ToString(tbLongDate.Text);
                    }
                    if (tbShortTime != null)
                    {
                        tbCurrentShortTime.Text = nowTime.ToString(tbShortTime.Text);
                    }
                    if (tbLongTime != null)
                    {
                        tbCurrentLongTime.Text = nowTime.ToString(tbLongTime.Text);
                    }
                }
                // Brings back the window hidden in btnUpdateDataFormat_Click.
                mMyOwner.Show();
            }
            catch (Exception)
            {
            }
        }
    }
}
