/*
 * Settings window that links eleven notification-area check boxes to Common.GlobalConfig: the
 * constructor registers them with Init, and the save handler passes the sender, Title and Tag to
 * Save. It keeps the opening PersonalizeWindow. One home handler returns to that owner. The other
 * replaces both windows with a new MainWindow and sets the owner's IsSwitchWindows flag first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Web.Script.Serialization;
using System.Windows.Threading;

namespace XWin10
{
    /// <summary>
    /// OpenOrCloseSystemIconWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OpenOrCloseSystemIconWindow : Window
    {
        PersonalizeWindow parentWindows;

        public OpenOrCloseSystemIconWindow(PersonalizeWindow mMyOwner)
        {
            this.InitializeComponent();
            this.parentWindows = mMyOwner;
            List<object> controls = new List<object>()
            {
                cbOpenOrCloseClock, cbOpenOrCloseVolume,
                cbOpenOrCloseNetwork, cbOpenOrClosePower,
                cbOpenOrCloseInput, cbOpenOrCloseLocation,
                cbOpenOrCloseOperation, cbOpenOrCloseTouchKeyboard,
                cbOpenOrCloseLnk,cbOpenOrCloseTouchpad,
                cbOpenOrCloseMicrophone
            };
            // The list must be built after InitializeComponent, because otherwise the named check
            // box fields would still be null.
            Common.GlobalConfig.Init(controls, false);
        }
        private void btnHome_Click(object sender, System.EventArgs e)
        {
            MainWindow mainWindow = new MainWindow();
            mainWindow.Show();
            // The flag is set while the owner is still open, so it is already true when the owner
            // closes.
            this.parentWindows.IsSwitchWindows = true;
            this.parentWindows.Close();
            this.Close();
        }
        /// <summary>
        /// change save list check
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Title and Tag are both converted with ToString, so neither may be null when this
            // handler runs.
            Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }       

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            // This handler only returns to the owner window.
            this.parentWindows.Show();
            this.Close();
        }
        
    }
}
