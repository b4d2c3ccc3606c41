/*
 * Remote assistance settings window. The constructor fills the duration list and gives both combo
 * boxes a default selection if none is set, then hands four controls to GlobalConfig.Init. Confirm
 * passes the same controls, with Title and Tag, to GlobalConfig.Save and closes; Cancel only
 * closes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using XWin10.Common;

namespace XWin10
{
    public partial class SetupRemoteAssistanceWindow : Window
    {
        public SetupRemoteAssistanceWindow()
        {
            InitializeComponent();

            // For compoment cbRemoteAssistanceDurationTime
            for (int i = 1; i < 100; i++)
            {
                // The loop runs i from 1 to 99, so the list holds 99 items and each item's index
                // is its number minus one.
                ComboBoxItem item = new ComboBoxItem();
                item.Content = i.ToString();
                cbRemoteAssistanceDurationTime.Items.Add(item);
            }

            // Default value
            if (cbRemoteAssistanceDurationTime.SelectedIndex < 0)
            {
                // Index 5 selects the item that reads 6.
                cbRemoteAssistanceDurationTime.SelectedIndex = 5;
            }
            if (cbRemoteAssistanceTimeUnit.SelectedIndex < 0)
            {
                // This selects the second unit entry; unlike the duration list, the unit items are
                // not added in this constructor.
                cbRemoteAssistanceTimeUnit.SelectedIndex = 1;
            }

            // Init Compoments
            GlobalConfig.Init(
                senderList: new List<object>
                {
                    cbAllowComputerRemoteControl,
                    cbRemoteAssistanceDurationTime,
                    cbRemoteAssistanceTimeUnit,
                    cbOnlyInviteOnVista
                },
                is_default: false);
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Save Config
            GlobalConfig.Save(
                senderList: new List<object>
                {
                    cbAllowComputerRemoteControl,
                    cbRemoteAssistanceDurationTime,
                    cbRemoteAssistanceTimeUnit,
                    cbOnlyInviteOnVista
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
