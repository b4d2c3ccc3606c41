/*
 * Settings window that links four check boxes to Common.GlobalConfig: the constructor registers
 * them with Init, and the change handlers send the sending control, the window Title and the
 * window Tag to Save. It keeps the PersonalizeWindow that opened it. One home handler shows that
 * owner again. The other opens a new MainWindow, flags the owner with IsSwitchWindows, closes the
 * owner and then closes itself.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// AdvanceSlideSetupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AdvanceSlideSetupWindow : Window
    {
        /// <summary>
        /// The owner passed to the constructor.
        /// </summary>
        PersonalizeWindow parentWindows;
        public AdvanceSlideSetupWindow(PersonalizeWindow mMyOwner)
        {
            this.InitializeComponent();
            this.parentWindows = mMyOwner;
            List<object> controls = new List<object>()
            {
                cbSlideIncludeLocalFolder,  cbOnlyUseScreenFitting,
                cbShowLockScreenWhenActivity,cbCloseScreenAfterSliderPlay
            };
            // This runs after InitializeComponent because the named check box fields are only
            // assigned once the XAML has loaded.
            Common.GlobalConfig.Init(controls, false);
        }
        private void btnHome_Click(object sender, System.EventArgs e)
        {
            MainWindow mainWindow = new MainWindow();
            mainWindow.Show();
            // The flag is set before the owner is closed, so it is already true while the owner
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
            // Tag must be non-null here, because calling ToString on a null Tag would throw.
            Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
        /// <summary>
        /// This overload accepts SelectionChangedEventArgs, so selection controls can use the same
        /// save path.
        /// </summary>
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            // This handler only goes back to the owner and leaves the main window alone.
            this.parentWindows.Show();
            this.Close();
        }

    }
}
