/*
 * Date and time dialog that registers its long date and long time combo boxes with GlobalConfig.
 * It then fills tbDate and tbTime by formatting the current time with each box's selected item,
 * and it opens UpdateDateAndTimeWindow modally on request.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using XWin10.Common;
namespace XWin10
{
    /// <summary>
    /// 时间和语言-日期和时间
    /// </summary>
    public partial class SetupDateAndTimeWindow : Window
    {
        public SetupDateAndTimeWindow()
        {
            InitializeComponent();
            GlobalConfig.Init(new List<object>()
            {
                cbLongDate, cbLongTime
            });
            DateTime thisday = DateTime.Now;
            // Each combo box must hold a selected ComboBoxItem at this point, because its Content
            // is read without a check.
            System.Windows.Controls.ComboBoxItem dateItem = this.cbLongDate.SelectedItem as System.Windows.Controls.ComboBoxItem;
            tbDate.Text = thisday.ToString(dateItem.Content.ToString());
            ComboBoxItem timeItem = this.cbLongTime.SelectedItem as System.Windows.Controls.ComboBoxItem;
            tbTime.Text = thisday.ToString(timeItem.Content.ToString());
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnUpdateDateAndTime_Click(object sender, RoutedEventArgs e)
        {
            UpdateDateAndTimeWindow w = new UpdateDateAndTimeWindow();
            w.ShowDialog();
        }
    }
}
