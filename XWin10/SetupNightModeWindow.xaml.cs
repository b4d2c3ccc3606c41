/*
 * Night mode settings page opened from a SystemWindow. The constructor passes the intensity
 * slider, the show checkbox, the sunrise-to-sunset option and four time boxes to
 * GlobalConfig.Init, then shows or hides the plan area to match the show checkbox. Control changes
 * reach btnSave_Click overloads, which pass the changed control to GlobalConfig.Save with the
 * window's Title and Tag. A toggle button flips a plan checkbox and rebuilds the tip text from the
 * time boxes. The two home handlers either return to the parent or replace it with a new
 * MainWindow.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// SetupNightModeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupNightModeWindow : Window
    {
        /// <summary>
        /// The window that opened this one; both home handlers act on it.
        /// </summary>
        private SystemWindow parentWindows;

        public SetupNightModeWindow(SystemWindow mMyOwner)
        {
            this.InitializeComponent();
            this.parentWindows = mMyOwner;
            GlobalConfig.Init(new List<Object> { sliderNightModeIntensity, cbShowNightMode, rbSunriseToSunset,
                tbNightModeBeginTimeHour, tbNightModeBeginTimeMinute, tbNightModeEndTimeHour, tbNightModeEndTimeMinute }, false);

            // Runs after GlobalConfig.Init, so it reads the checkbox as it stands once Init has
            // returned. Only true shows the plan area; false or null collapses it.
            if (cbShowNightMode.IsChecked == true)
            {
                spPlan.Visibility = Visibility.Visible;
                tbNightModePlanTip.Visibility = Visibility.Visible;
            }
            else 
            {
                spPlan.Visibility = Visibility.Collapsed;
                tbNightModePlanTip.Visibility = Visibility.Collapsed;
            }
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            MainWindow window = new MainWindow();
            window.Show();
            // The flag is set before Close, so it is already true while the parent is closing.
            parentWindows.IsSwitchWindows = true;
            this.parentWindows.Close();
            this.Close();
        }

        private void btnEnableNightMode_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is bool?, so negating null stays null, fails the == true test and takes
            // the off branch. For example, with begin hour 19 and minute 00, switching off gives
            // the tip 关闭，直到日落(19:00).
            cbEnableNightModePlan.IsChecked = !cbEnableNightModePlan.IsChecked;
            if (cbEnableNightModePlan.IsChecked == true)
            {
                btnEnableNightModePlan.Content = "立即禁用";
                tbNightModePlanTip.Text = "打开，直到日出(" + tbNightModeEndTimeHour.Text + ":" + tbNightModeEndTimeMinute.Text + ")";
            }
            else
            {
                btnEnableNightModePlan.Content = "立即启用";
                tbNightModePlanTip.Text = "关闭，直到日落(" + tbNightModeBeginTimeHour.Text + ":" + tbNightModeBeginTimeMinute.Text + ")";
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (cbShowNightMode.IsChecked == true)
            {
                spPlan.Visibility = Visibility.Visible;
                tbNightModePlanTip.Visibility = Visibility.Visible;
            }
            else
            {
                spPlan.Visibility = Visibility.Collapsed;
                tbNightModePlanTip.Visibility = Visibility.Collapsed;
            }
            // Saving always leaves the plan toggle unchecked and its button text reset, whatever
            // state it was in.
            if (cbEnableNightModePlan.IsChecked == true)
            {
                cbEnableNightModePlan.IsChecked = false;
                btnEnableNightModePlan.Content = "立即启用";
            }
            // The sender is passed on, so GlobalConfig.Save receives whichever control raised the
            // click.
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        private void btnSave_Click(object sender, TextChangedEventArgs e)
        {
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        /// <summary>
        /// If tbNightModeIntensity is still null when the slider reports a change, only the label
        /// update is skipped and the save still runs.
        /// </summary>
        private void btnSave_Click(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (tbNightModeIntensity != null)
            {
                // The label shows the raw slider Value, so any fractional part appears as is.
                tbNightModeIntensity.Text = sliderNightModeIntensity.Value.ToString();
            }
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            // Goes back by showing the existing parent again, unlike the other home handler, which
            // closes the parent.
            this.parentWindows.Show();
            this.Close();
        }
    }
}
