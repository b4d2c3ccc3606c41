/*
 * Settings window for power button behaviour. The constructor hands four controls to
 * GlobalConfig.Init, and Save passes the same four, in the same order, to GlobalConfig.Save along
 * with the window's Title and Tag. Save and Cancel both end by opening a new PowerOptionsWindow
 * and closing this one.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using XWin10.Common;

namespace XWin10
{
    public partial class PowerOptionsSystemSetupWindow : Window
    {
        public PowerOptionsSystemSetupWindow()
        {
            // This call must come first because it assigns the named control fields, which would
            // still be null in the list below.
            InitializeComponent();

            // Init Components
            GlobalConfig.Init(
                senderList: new List<object>
                {
                    cbWhenPowerButton,
                    cbWhenSleepButton,
                    cbTurnOffSetupSleep,
                    cbTurnOffSetupLock
                },
                is_default: false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Save Config
            GlobalConfig.Save(
                senderList: new List<object>
                {
                    cbWhenPowerButton,
                    cbWhenSleepButton,
                    cbTurnOffSetupSleep,
                    cbTurnOffSetupLock
                },
                title: Title.ToString(),
                tag: Tag.ToString(),
                is_default: false);

            // Navigate to PowerOptionsWindow
            PowerOptionsWindow powerOptionsWindow = new PowerOptionsWindow("");
            // The new window is shown before Close so that one window stays open; under WPF's
            // default shutdown mode, closing first would end the app.
            powerOptionsWindow.Show();
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Navigate to PowerOptionsWindow
            PowerOptionsWindow powerOptionsWindow = new PowerOptionsWindow("");
            powerOptionsWindow.Show();
            Close();
        }
    }
}
