/*
 * Lets the user pick a year, month, day, hour and minute from five combo boxes and shows the
 * combined choice in tbDateTime as it changes. Each SelectionChanged handler stores its box's text
 * in one of the shared string fields. It then rebuilds the whole display from all five fields, so
 * a new pick in one box is joined with the current values of the other four. The five boxes go to
 * GlobalConfig.Init when the window is built, and to GlobalConfig.Save together, with the window
 * Title and Tag, when the save button is pressed.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using XWin10.Common;
using MediaColor = System.Windows.Media.Color;

namespace XWin10
{
    /// <summary>
    /// ManualSetupDateTimeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ManualSetupDateTimeWindow : Window
    {
        /// <summary>
        /// 年月日时分的字符串
        /// </summary>
        private StringBuilder sb = new StringBuilder();
        /// <summary>
        /// 默认的年月日时分
        /// </summary>
        private string year = "2000年", month = "1月", day = "1日", hour = "0", minute = "00";

        public ManualSetupDateTimeWindow()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which is what assigns the combo box fields put in
            // this list.
            GlobalConfig.Init(new List<object>() { cbYear, cbMonth, cbDay, cbHour, cbMinute }, false);
        }

        /// <summary>
        /// Saves all five boxes in one call and only then closes the window; Title and Tag must
        /// both be set, since ToString is called on them.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // 用控件名称作为键值对
            GlobalConfig.Save(new List<object>() { cbYear, cbMonth, cbDay, cbHour, cbMinute }, this.Title.ToString(), Tag.ToString(), false);

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        //值变化事件
        private void cbYear_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedItem is ComboBoxItem comboBoxItem)
            {
                year = comboBoxItem.Content.ToString();
                sb.Clear();
                sb.AppendFormat("{0}{1}{2}，{3}:{4}", year, month, day, hour, minute);
            }
            // Runs even when the selection is not a ComboBoxItem, so the box then shows the last
            // text built, or an empty string if nothing has been built yet.
            tbDateTime.Text = sb.ToString();
        }

        //值变化事件
        private void cbMonth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedItem is ComboBoxItem comboBoxItem)
            {
                month = comboBoxItem.Content.ToString();
                // Clearing first leaves the builder holding only the newest text; with the
                // defaults, picking 3月 gives 2000年3月1日，0:00 (hour "0", minute "00").
                sb.Clear();
                sb.AppendFormat("{0}{1}{2}，{3}:{4}", year, month, day, hour, minute);
            }
            tbDateTime.Text = sb.ToString();
        }

        //值变化事件
        private void cbDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedItem is ComboBoxItem comboBoxItem)
            {
                day = comboBoxItem.Content.ToString();
                sb.Clear();
                sb.AppendFormat("{0}{1}{2}，{3}:{4}", year, month, day, hour, minute);
            }
            tbDateTime.Text = sb.ToString();
        }

        //值变化事件
        private void cbHour_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedItem is ComboBoxItem comboBoxItem)
            {
                hour = comboBoxItem.Content.ToString();

                sb.Clear();
                sb.AppendFormat("{0}{1}{2}，{3}:{4}", year, month, day, hour, minute);
            }
            tbDateTime.Text = sb.ToString();
        }

        //值变化事件
        private void cbMinute_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedItem is ComboBoxItem comboBoxItem)
            {
                minute = comboBoxItem.Content.ToString();

                sb.Clear();
                sb.AppendFormat("{0}{1}{2}，{3}:{4}", year, month, day, hour, minute);
            }
            tbDateTime.Text = sb.ToString();
        }

        /// <summary>
        /// Handles TextChanged from a TextBox by saving just that box under the window Title and
        /// Tag, in a call without the trailing false the other Save call passes.
        /// </summary>
        private void btnSave_Click(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox)
            {
                GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
            }
        }
    }
}
