/*
 * Shows the timed focus settings: an on/off box, begin and end hour and minute boxes, a repetition
 * box, a level box and an auto-open box, all eight loaded through Init. Empty time boxes get
 * defaults after loading, so the begin time defaults to 23:00 and the end time to 07:00.
 * TextBox_LostFocus turns each time box into a clamped two-digit value, and the save overloads
 * pass the sender, Title and Tag to Save. spSetup is shown only while cbOpenFocusWhenTime is
 * checked.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using static XWin10.Common.GlobalConfig;

namespace XWin10
{
    /// <summary>
    /// SetupFocusTimeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupFocusTimeWindow : Window
    {
        /// <summary>
        /// Owner window used by both home handlers. It must not be null when they run.
        /// </summary>
        private SystemWindow parentWindows = null;

        public SetupFocusTimeWindow(SystemWindow mMyOwner)
        {
            InitializeComponent();
            parentWindows = mMyOwner;
            //初始化
            Init(new List<object>()
            {
                cbOpenFocusWhenTime,
                tbBeginTimeHour,
                tbBeginTimeMinute,
                tbEndTimeHour,
                tbEndTimeMinute,
                cbFocusRepetitionRateWhenTime,
                cbFocusLevelWhenTime,
                cbAutoOpenFocusWhenTime
            }, false);

            // Defaults apply only to boxes that Init left empty. A loaded value such as "22" is
            // kept.
            if (tbBeginTimeHour.Text == "")
            {
                tbBeginTimeHour.Text = "23";
            }
            if (tbBeginTimeMinute.Text == "")
            {
                tbBeginTimeMinute.Text = "00";
            }
            if (tbEndTimeHour.Text == "")
            {
                tbEndTimeHour.Text = "07";
            }
            if (tbEndTimeMinute.Text == "")
            {
                tbEndTimeMinute.Text = "00";
            }
            //判断
            if (cbOpenFocusWhenTime.IsChecked == true)
            {
                // Checked after the defaults are filled in. An unchecked or null state collapses
                // the panel.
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
            // The owner is flagged with IsSwitchWindows before it is closed, and the new main
            // window is already showing.
            parentWindows.IsSwitchWindows = true;
            parentWindows.Close();
            this.Close();
        }

        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            // The selection-change and text-change overloads save at once and do not refresh
            // spSetup.
            Save(sender, Title.ToString(), this.Tag.ToString());
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            //设置更改
            if (cbOpenFocusWhenTime.IsChecked == true)
            {
                // Visibility is updated before Save so the panel matches the toggled box.
                spSetup.Visibility = Visibility.Visible;
            }
            else
            {
                spSetup.Visibility = Visibility.Collapsed;
            }
            Save(sender, Title.ToString(), this.Tag.ToString());
        }

        /// <summary>
        /// This text-change overload saves on every edit of a wired box, including text that is not
        /// yet valid.
        /// </summary>
        private void btnSave_Click(object sender, TextChangedEventArgs e)
        {
            Save(sender, Title.ToString(), this.Tag.ToString());
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            parentWindows.Show();
            this.Close();
        }

        /// <summary>
        /// Normalizes all four time boxes, whichever box lost focus. Each box has its own try, so a
        /// bad value in one box does not stop the others from being fixed.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // A single digit is padded to two digits, so "7" becomes "07". Other text is left
                // to the range checks that follow.
                switch (tbBeginTimeHour.Text)
                {
                    case "0": tbBeginTimeHour.Text = "00"; break;
                    case "1": tbBeginTimeHour.Text = "01"; break;
                    case "2": tbBeginTimeHour.Text = "02"; break;
                    case "3": tbBeginTimeHour.Text = "03"; break;
                    case "4": tbBeginTimeHour.Text = "04"; break;
                    case "5": tbBeginTimeHour.Text = "05"; break;
                    case "6": tbBeginTimeHour.Text = "06"; break;
                    case "7": tbBeginTimeHour.Text = "07"; break;
                    case "8": tbBeginTimeHour.Text = "08"; break;
                    case "9": tbBeginTimeHour.Text = "09"; break;
                }

                // Parsing "-3" gives -3, so the box becomes "00". Parsing "45" gives 45, which is
                // above 23, so the box becomes "23".
                if (int.Parse(tbBeginTimeHour.Text) < 0)
                {
                    tbBeginTimeHour.Text = "00";
                }

                if (int.Parse(tbBeginTimeHour.Text) > 23)
                {
                    tbBeginTimeHour.Text = "23";
                }
            }
            catch
            {
                // Text that int.Parse rejects ends here. That covers an empty box
                // (FormatException), letters such as "ab", and a value too large for int
                // (OverflowException). The box becomes "00".
                tbBeginTimeHour.Text = "00";
            }

            try
            {
                // The begin minute follows the same steps as the hour, with an upper limit of 59.
                switch (tbBeginTimeMinute.Text)
                {
                    case "0": tbBeginTimeMinute.Text = "00"; break;
                    case "1": tbBeginTimeMinute.Text = "01"; break;
                    case "2": tbBeginTimeMinute.Text = "02"; break;
                    case "3": tbBeginTimeMinute.Text = "03"; break;
                    case "4": tbBeginTimeMinute.Text = "04"; break;
                    case "5": tbBeginTimeMinute.Text = "05"; break;
                    case "6": tbBeginTimeMinute.Text = "06"; break;
                    case "7": tbBeginTimeMinute.Text = "07"; break;
                    case "8": tbBeginTimeMinute.Text = "08"; break;
                    case "9": tbBeginTimeMinute.Text = "09"; break;
                }

                if (int.Parse(tbBeginTimeMinute.Text) < 0)
                {
                    tbBeginTimeMinute.Text = "00";
                }

                // For example, "75" parses to 75, which is above 59, so the box becomes "59".
                if (int.Parse(tbBeginTimeMinute.Text) > 59)
                {
                    tbBeginTimeMinute.Text = "59";
                }
            }
            catch
            {
                tbBeginTimeMinute.Text = "00";
            }

            try
            {
                // The end hour is clamped to 00–23 just like the begin hour. An unparsable value
                // falls back to "00", not to the "07" default that the constructor uses.
                switch (tbEndTimeHour.Text)
                {
                    case "0": tbEndTimeHour.Text = "00"; break;
                    case "1": tbEndTimeHour.Text = "01"; break;
                    case "2": tbEndTimeHour.Text = "02"; break;
                    case "3": tbEndTimeHour.Text = "03"; break;
                    case "4": tbEndTimeHour.Text = "04"; break;
                    case "5": tbEndTimeHour.Text = "05"; break;
                    case "6": tbEndTimeHour.Text = "06"; break;
                    case "7": tbEndTimeHour.Text = "07"; break;
                    case "8": tbEndTimeHour.Text = "08"; break;
                    case "9": tbEndTimeHour.Text = "09"; break;
                }

                if (int.Parse(tbEndTimeHour.Text) < 0)
                {
                    tbEndTimeHour.Text = "00";
                }

                if (int.Parse(tbEndTimeHour.Text) > 23)
                {
                    tbEndTimeHour.Text = "23";
                }
            }
            catch
            {
                tbEndTimeHour.Text = "00";
            }


            try
            {
                // The end minute is padded and clamped to 00–59, and a parse failure sets it to
                // "00".
                switch (tbEndTimeMinute.Text)
                {
                    case "0": tbEndTimeMinute.Text = "00"; break;
                    case "1": tbEndTimeMinute.Text = "01"; break;
                    case "2": tbEndTimeMinute.Text = "02"; break;
                    case "3": tbEndTimeMinute.Text = "03"; break;
                    case "4": tbEndTimeMinute.Text = "04"; break;
                    case "5": tbEndTimeMinute.Text = "05"; break;
                    case "6": tbEndTimeMinute.Text = "06"; break;
                    case "7": tbEndTimeMinute.Text = "07"; break;
                    case "8": tbEndTimeMinute.Text = "08"; break;
                    case "9": tbEndTimeMinute.Text = "09"; break;
                }

                if (int.Parse(tbEndTimeMinute.Text) < 0)
                {
                    tbEndTimeMinute.Text = "00";
                }

                if (int.Parse(tbEndTimeMinute.Text) > 59)
                {
                    tbEndTimeMinute.Text = "59";
                }
            }
            catch
            {
                tbEndTimeMinute.Text = "00";
            }
        }
    }
}
