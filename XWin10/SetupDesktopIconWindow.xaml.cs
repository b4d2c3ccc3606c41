/*
 * Backs a dialog-style window whose six controls are set up by GlobalConfig.Init. OK and Apply
 * both pass that same list, the Title, the Tag and false to GlobalConfig.Save. OK then closes the
 * window, while Apply keeps it open. Apply is re-enabled by StatusChanged_Click and disabled after
 * each save.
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
    /// Interaction logic for SetupDesktopIconWindow.xaml
    /// </summary>
    public partial class SetupDesktopIconWindow : Window
    {
        public SetupDesktopIconWindow()
        {
            InitializeComponent();
            // This list is repeated in btnSave_Click and btnApply_Click, so adding a control means
            // adding it to all three lists.
            List<Object> configcontrol = new List<object> { cbDisplayComputerIcon, cbDisplayRecycleIcon, cbDisplayUserFileIcon,
                cbDisplayControlPanelIcon,cbDisplayNetworkIcon,cbAllowUpdateDesktopIcon};
            GlobalConfig.Init(configcontrol, false);
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
        }

        private void btnUpdateIcon_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnRestoreDefault_Click(object sender, RoutedEventArgs e)
        {
        }

        private void StatusChanged_Click(object sender, RoutedEventArgs e)
        {
            // Apply becomes enabled only after a bound status change and is turned off again in
            // btnApply_Click, so it reflects unsaved changes since the last Apply.
            btnApply.IsEnabled = true;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(new List<object> { cbDisplayComputerIcon, cbDisplayRecycleIcon, cbDisplayUserFileIcon,
                cbDisplayControlPanelIcon,cbDisplayNetworkIcon,cbAllowUpdateDesktopIcon
            }, this.Title.ToString(), this.Tag.ToString(), false);
            // Closing right after saving ends the dialog; Cancel closes without calling Save, so
            // changes made since the last Apply are dropped.
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(new List<object> { cbDisplayComputerIcon, cbDisplayRecycleIcon, cbDisplayUserFileIcon,
                cbDisplayControlPanelIcon,cbDisplayNetworkIcon,cbAllowUpdateDesktopIcon
            }, this.Title.ToString(), this.Tag.ToString(), false);

            btnApply.IsEnabled = false;
        }
    }
}
