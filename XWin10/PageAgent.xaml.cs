/*
 * Settings page with two sections: an automatic one driven by a setup script address, and a manual
 * one with an address, a port and two further options. The constructor passes all eight input
 * controls to GlobalConfig.Init, then enables or disables each section's inputs and save button
 * from that section's master checkbox. Each section's save button passes that section's controls,
 * with Title and Tag, to GlobalConfig.Save. The master checkboxes save themselves only when
 * cleared, while the auto-check checkbox saves on every click.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    public partial class PageAgent : Page
    {
        public PageAgent()
        {
            InitializeComponent();

            List<object> list = new List<object>
            {
                cbAutoSetupAgentAutoCheckSetup,
                cbAutoSetupAgentUseSetupScript,
                tbAutoSetupAgentScriptAddress,
                cbHandSetupAgentUseAgentServer,
                tbHandSetupAgentAddress,
                tbHandSetupAgentPort,
                tbHandSetupAgentNotForFollowAddress,
                cbHandSetupAgentForLocal,
            };
            // This must run after InitializeComponent so the controls exist, and the enable states
            // below read IsChecked only after this call returns.
            GlobalConfig.Init(list, false);

            // Comparing with false means a null (indeterminate) IsChecked falls to the else branch
            // and enables the section.
            if (cbAutoSetupAgentUseSetupScript.IsChecked == false)
            {
                tbAutoSetupAgentScriptAddress.IsEnabled = false;
                btnAutoSetupAgentSave.IsEnabled = false;
            }
            else
            {
                tbAutoSetupAgentScriptAddress.IsEnabled = true;
                btnAutoSetupAgentSave.IsEnabled = true;
            }

            if (cbHandSetupAgentUseAgentServer.IsChecked == false)
            {
                tbHandSetupAgentAddress.IsEnabled = false;
                tbHandSetupAgentPort.IsEnabled = false;
                tbHandSetupAgentNotForFollowAddress.IsEnabled = false;
                cbHandSetupAgentForLocal.IsEnabled = false;
                btnHandSetupAgentSave.IsEnabled = false;
            }
            else
            {
                tbHandSetupAgentAddress.IsEnabled = true;
                tbHandSetupAgentPort.IsEnabled = true;
                tbHandSetupAgentNotForFollowAddress.IsEnabled = true;
                cbHandSetupAgentForLocal.IsEnabled = true;
                btnHandSetupAgentSave.IsEnabled = true;
            }
        }

        private void btnAutoSetupAgentSave_Click(object sender, RoutedEventArgs e)
        {
            List<object> list = new List<object>();
            list.Add(cbAutoSetupAgentAutoCheckSetup);

            // An address of only spaces, e.g. "   ", trims to empty, so the use-script checkbox is
            // cleared before it is added and is saved unchecked. Either way the same three
            // controls are saved.
            if (tbAutoSetupAgentScriptAddress.Text.Trim() != string.Empty)
            {
                list.Add(cbAutoSetupAgentUseSetupScript);
            }
            else
            {
                // Setting IsChecked in code raises no Click event, so the section's inputs and
                // save button stay enabled until the checkbox is clicked again.
                cbAutoSetupAgentUseSetupScript.IsChecked = false;
                list.Add(cbAutoSetupAgentUseSetupScript);
            }

            list.Add(tbAutoSetupAgentScriptAddress);
            GlobalConfig.Save(list, Title.ToString(), Tag.ToString(), false);
        }

        private void btnHandSetupAgentSave_Click(object sender, RoutedEventArgs e)
        {
            List<object> list = new List<object>();

            // Same rule as the automatic section: an empty trimmed address saves the use-server
            // checkbox as unchecked, followed by the four dependent fields.
            if (tbHandSetupAgentAddress.Text.Trim() != string.Empty)
            {
                list.Add(cbHandSetupAgentUseAgentServer);
            }
            else
            {
                cbHandSetupAgentUseAgentServer.IsChecked = false;
                list.Add(cbHandSetupAgentUseAgentServer);
            }

            list.Add(tbHandSetupAgentAddress);
            list.Add(tbHandSetupAgentPort);
            list.Add(tbHandSetupAgentNotForFollowAddress);
            list.Add(cbHandSetupAgentForLocal);
            GlobalConfig.Save(list, Title.ToString(), Tag.ToString(), false);
        }

        /// <summary>
        /// Clearing the box disables the section and saves only this checkbox at once. Ticking it
        /// only re-enables the fields and leaves saving to the section's save button.
        /// </summary>
        private void cbAutoSetupAgentUseSetupScript_Click(object sender, RoutedEventArgs e)
        {
            if (cbAutoSetupAgentUseSetupScript.IsChecked == false)
            {
                tbAutoSetupAgentScriptAddress.IsEnabled = false;
                btnAutoSetupAgentSave.IsEnabled = false;
                GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
            }
            else
            {
                tbAutoSetupAgentScriptAddress.IsEnabled = true;
                btnAutoSetupAgentSave.IsEnabled = true;
            }
        }

        /// <summary>
        /// Mirrors the automatic section's checkbox handler, but for the five manual-section
        /// controls.
        /// </summary>
        private void cbHandSetupAgentUseAgentServer_Click(object sender, RoutedEventArgs e)
        {
            if (cbHandSetupAgentUseAgentServer.IsChecked == false)
            {
                tbHandSetupAgentAddress.IsEnabled = false;
                tbHandSetupAgentPort.IsEnabled = false;
                tbHandSetupAgentNotForFollowAddress.IsEnabled = false;
                cbHandSetupAgentForLocal.IsEnabled = false;
                btnHandSetupAgentSave.IsEnabled = false;
                GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
            }
            else
            {
                tbHandSetupAgentAddress.IsEnabled = true;
                tbHandSetupAgentPort.IsEnabled = true;
                tbHandSetupAgentNotForFollowAddress.IsEnabled = true;
                cbHandSetupAgentForLocal.IsEnabled = true;
                btnHandSetupAgentSave.IsEnabled = true;
            }
        }

        /// <summary>
        /// Saved on every click, independently of the section save button, which also includes this
        /// checkbox.
        /// </summary>
        private void cbAutoSetupAgentAutoCheckSetup_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }
    }
}
