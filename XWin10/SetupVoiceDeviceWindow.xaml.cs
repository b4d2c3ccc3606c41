/*
 * Lets the user enable or disable one output and one input voice device. Two checkboxes hold the
 * enabled state, and GlobalConfig loads and saves it. Each enable button flips its checkbox and
 * sets its caption to 禁用 while the device is enabled or 启用 while it is disabled. It also shows the
 * 已禁用 tip when the device is disabled, then saves that checkbox immediately. The button groups
 * start hidden and appear when the first item of the matching list is clicked. Home shows the
 * owning SystemWindow again and closes this window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// SetupVoiceDeviceWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupVoiceDeviceWindow : Window
    {
        private SystemWindow parentWindows = null;

        public SetupVoiceDeviceWindow(SystemWindow mMyOwner)
        {
            InitializeComponent();
            this.parentWindows = mMyOwner;
            GlobalConfig.Init(new List<object>()
            {
                cbEnableOutputDevice, cbEnableInputDevice
            }, false);

            // Hidden, unlike Collapsed, keeps the layout space of the button groups, so revealing
            // them later does not shift the layout.
            this.spOutputButtonGroup.Visibility = Visibility.Hidden;
            this.spInputButtonGroup.Visibility = Visibility.Hidden;
            // When the device is enabled only the caption is set here, and the tip keeps whatever
            // visibility it has on load.
            if (cbEnableOutputDevice.IsChecked == true)
            {
                this.btnEnableOutputDevice.Content = "禁用";
            }
            else
            {
                this.btnEnableOutputDevice.Content = "启用";
                tbVoiceOutputDeviceTip.Text = "已禁用";
                tbVoiceOutputDeviceTip.Visibility = Visibility.Visible;
            }
            if (cbEnableInputDevice.IsChecked == true)
            {
                this.btnEnableInputDevice.Content = "禁用";
            }
            else
            {
                this.btnEnableInputDevice.Content = "启用";
                this.tbVoiceInputDeviceTip.Text = "已禁用";
                this.tbVoiceInputDeviceTip.Visibility = Visibility.Visible;
            }
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            this.parentWindows.Show();
            this.Close();
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            // Only the first list item reveals the output buttons. Clicking any other item leaves
            // the group in its current state and never hides it again.
            if ((sender as ListBox).SelectedIndex == 0)
            {
                this.spOutputButtonGroup.Visibility = Visibility.Visible;
            }
        }

        private void listbox2_Click(object sender, MouseButtonEventArgs e)
        {
            if ((sender as ListBox).SelectedIndex == 0)
            {
                this.spInputButtonGroup.Visibility = Visibility.Visible;
            }
        }

        private void btnEnableOutputDevice_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so negating null gives null, which falls to the
            // disabled branch below.
            cbEnableOutputDevice.IsChecked = !cbEnableOutputDevice.IsChecked;
            if (cbEnableOutputDevice.IsChecked == true)
            {
                this.btnEnableOutputDevice.Content = "禁用";
                tbVoiceOutputDeviceTip.Visibility = Visibility.Hidden;
            }
            else
            {
                this.btnEnableOutputDevice.Content = "启用";
                tbVoiceOutputDeviceTip.Text = "已禁用";
                tbVoiceOutputDeviceTip.Visibility = Visibility.Visible;
            }
            // Saves only this checkbox, straight after each toggle, under the window's Title and
            // Tag.
            GlobalConfig.Save(cbEnableOutputDevice, this.Title.ToString(), this.Tag.ToString());
        }

        private void btnEnableInputDevice_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the output toggle: flip the checkbox, then update the caption and tip, then
            // save only this checkbox.
            cbEnableInputDevice.IsChecked = !cbEnableInputDevice.IsChecked;
            if (cbEnableInputDevice.IsChecked == true)
            {
                this.btnEnableInputDevice.Content = "禁用";
                tbVoiceInputDeviceTip.Visibility = Visibility.Hidden;
            }
            else
            {
                this.btnEnableInputDevice.Content = "启用";
                tbVoiceInputDeviceTip.Text = "已禁用";
                tbVoiceInputDeviceTip.Visibility = Visibility.Visible;
            }
            GlobalConfig.Save(cbEnableInputDevice, this.Title.ToString(), this.Tag.ToString());
        }
    }
}
