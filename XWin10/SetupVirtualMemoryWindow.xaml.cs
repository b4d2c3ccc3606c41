/*
 * Virtual memory settings window built around one checkbox: when it is checked the manual
 * page-file group box is disabled, otherwise it is enabled. The constructor applies that rule once
 * after GlobalConfig.Init, the checkbox's Click handler applies it again on every toggle, and
 * Confirm saves the checkbox through GlobalConfig.Save before closing.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using XWin10.Common;

namespace XWin10
{
    public partial class SetupVirtualMemoryWindow : Window
    {
        public SetupVirtualMemoryWindow()
        {
            InitializeComponent();

            // Init Components
            GlobalConfig.Init(
                senderList: new List<object>
                {
                    cbAutoManagePageFile
                },
                is_default: false);

            // This runs after Init so the group box matches the state Init leaves on the checkbox;
            // IsChecked is a nullable bool, so an indeterminate null counts as unchecked and
            // enables the group.
            if (cbAutoManagePageFile.IsChecked == true)
            {
                gbManagePageFile.IsEnabled = false;
            }
            else
            {
                gbManagePageFile.IsEnabled = true;
            }
        }

        private void cbAutoManagePageFile_Click(object sender, RoutedEventArgs e)
        {
            if (cbAutoManagePageFile.IsChecked == true)
            {
                gbManagePageFile.IsEnabled = false;
            }
            else
            {
                gbManagePageFile.IsEnabled = true;
            }
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Save Config
            GlobalConfig.Save(
                senderList: new List<object>
                {
                    cbAutoManagePageFile
                },
                title: Title.ToString(),
                tag: Tag.ToString(),
                is_default: false);
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
