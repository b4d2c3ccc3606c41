/*
 * Shows output-device settings: the device name box, the disable box and the audio-format box, all
 * loaded through Init. A rename click saves only the name box through a list-based Save overload.
 * Other changes save the sender, and the home handlers return to the owner or to a new main
 * window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using static XWin10.Common.GlobalConfig;

namespace XWin10
{
    /// <summary>
    /// SetupOutputDeviceWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupOutputDeviceWindow : Window
    {
        /// <summary>
        /// Owner window. The home handlers dereference it, so it must be non-null.
        /// </summary>
        private SystemWindow parentWindows = null;
        public SetupOutputDeviceWindow(SystemWindow mMyOwner)
        {
            InitializeComponent();
            parentWindows = mMyOwner;
            //初始化
            Init(new List<object>()
            {
                tbVoiceDeviceName,
                cbDisableVoiceOutputDevice,
                cbVoiceOutputAudioFormat
            }, false);
        }
        /// <summary>
        /// Saves just the name box, together with the Title, the Tag and false, so other controls
        /// are not written by this click.
        /// </summary>
        private void btnRename_Click(object sender, RoutedEventArgs e)
        {
            Save(new List<object>()
            {
                tbVoiceDeviceName,
            }, Title.ToString(), this.Tag.ToString(),false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The click and selection-change overloads both pass the changed control itself to
            // Save.
            Save(sender, Title.ToString(), this.Tag.ToString());
        }

        private void btnSave_Click(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Save(sender, Title.ToString(), this.Tag.ToString());
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            // The owner gets IsSwitchWindows before it is closed, after the new main window is
            // shown.
            MainWindow w = new MainWindow();
            w.Show();
            parentWindows.IsSwitchWindows = true;
            parentWindows.Close();
            this.Close();
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            parentWindows.Show();
            this.Close();
        }
    }
}
