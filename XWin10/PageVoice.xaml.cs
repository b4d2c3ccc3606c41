/*
 * Sound settings page: the constructor registers the output-device box and master-volume slider
 * with GlobalConfig.Init. Click, slider and selection handlers pass the sender plus the page's
 * Title and Tag to GlobalConfig.Save. Two buttons each hide the hosting SystemWindow and open a
 * setup window, and SubWindowClosed shows the host again when that window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageVoice.xaml 的交互逻辑
    /// </summary>
    public partial class PageVoice : Page
    {
        /// <summary>
        /// The host window is captured at each setup-button click; SubWindowClosed relies on it
        /// being set before any sub-window can close.
        /// </summary>
        private SystemWindow mMyOwner;

        public PageVoice()
        {
            InitializeComponent();

            //把控件加到初始化列表，让控件能支持记忆具体的值
            GlobalConfig.Init(new List<object> {
                this.cbVoiceOutputDevice,
                this.sliderMasterVolume
            }, false);

            //读取记录值和显示
            this.tbMasterVolume.Text = this.sliderMasterVolume.Value.ToString();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());

        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {

        }

        private void btnSave_Click(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Mirrors the slider's raw double, so a value of 37.5 shows as "37.5" with no
            // rounding; the text is updated before the save.
            this.tbMasterVolume.Text = this.sliderMasterVolume.Value.ToString();
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }

        private void btnSetupOutputDevice_Click(object sender, RoutedEventArgs e)
        {
            // Both setup buttons write the same hosting window here; the cast fails unless the
            // page is hosted in a SystemWindow.
            mMyOwner = (SystemWindow)Window.GetWindow(this);
            SetupOutputDeviceWindow wnd = new SetupOutputDeviceWindow(mMyOwner);
            wnd.Closed += new System.EventHandler(this.SubWindowClosed);
            wnd.Show();
            mMyOwner.Hide();
        }

        private void btnManageVoiceDevice_Click(object sender, RoutedEventArgs e)
        {
            mMyOwner = (SystemWindow)Window.GetWindow(this);
            SetupVoiceDeviceWindow wnd = new SetupVoiceDeviceWindow(mMyOwner);
            wnd.Closed += new System.EventHandler(this.SubWindowClosed);
            wnd.Show();
            mMyOwner.Hide();
        }

        //子窗口关闭事件
        public void SubWindowClosed(object sender, EventArgs e)
        {
            try
            {
                // Any exception from Show is discarded, so closing the sub-window never raises an
                // error here.
                mMyOwner.Show();
            }
            catch
            {

            }
        }

        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }
    }
}
