/*
 * Edits the IPv4 settings for the main and standby configurations. The constructor has
 * GlobalConfig load values into the listed controls and then brings the enabled states into line
 * with the loaded radio buttons. The click handlers keep those states in step as the user changes
 * choices. Save works out the prefix length from the mask, hands the same controls to
 * GlobalConfig.Save and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace XWin10
{
    /// <summary>
    /// IPv4SetupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class IPv4SetupWindow : Window
    {
        XWin10.Common.Config config;

        public IPv4SetupWindow()
        {
            InitializeComponent();
            // The same controls, in the same order, are passed to Save in btnSave_Click, so edit
            // the two lists together.
            List<object> con = new List<object>() {rbIPv4GetIPAuto, rbIPv4GetIPHand, iptbIPv4IP,
                iptbIPv4Mask, tbIPv4SubnetPreLength, iptbIPv4Gateway, rbIPv4GetDNSAuto, rbIPv4GetDNSHand,
                iptbIPv4FirstDNS, iptbIPv4SecondDNS, cbIPv4CheckSetupOnExit,
                rbIPv4StandbyGetIPAuto, rbIPv4StandbyGetIPHand, iptbIPv4StandbyIP,
                iptbIPv4StandbyMask, iptbIPv4StandbyGateway, iptbIPv4StandbyFirstDNS,
                iptbIPv4StandbySecondDNS, iptbIPv4StandbyFirstWINS, iptbIPv4StandbySecondWINS,
                cbIPv4StandbyCheckSetupOnExit };
            XWin10.Common.GlobalConfig.Init(con, false);
            // A loaded manual-IP choice forces manual DNS and locks out the automatic DNS option,
            // as rbIPv4GetIPHand_Click does.
            if (rbIPv4GetIPHand.IsChecked == true)
            {
                gbIPv4GetIPHand.IsEnabled = true;
                rbIPv4GetDNSHand.IsChecked = true;
                rbIPv4GetDNSAuto.IsEnabled = false;
            }

            // This check runs after the one above, so manual IP also enables the DNS group through
            // the forced manual-DNS choice.
            if (rbIPv4GetDNSHand.IsChecked == true)
            {
                gbIPv4GetDNSHand.IsEnabled = true;
                cbIPv4CheckSetupOnExit.IsEnabled = true;
            }

            // The standby address group follows whichever standby radio button was loaded as
            // checked.
            if (rbIPv4StandbyGetIPAuto.IsChecked == true)
            {
                gbIPv4StandbyGetIPHand.IsEnabled = false;
            }

            if (rbIPv4StandbyGetIPHand.IsChecked == true)
            {
                gbIPv4StandbyGetIPHand.IsEnabled = true;
            }
        }

        private void btnAdvancedSetup_Click(object sender, RoutedEventArgs e)
        {
            IPv4SetupAdvancedWindow page = new IPv4SetupAdvancedWindow();
            page.ShowDialog();
        }

        /// <summary>
        /// Going back to automatic IP unlocks automatic DNS again but does not change the current
        /// DNS choice. It also shows the standby tab.
        /// </summary>
        private void rbIPv4GetIPAuto_Click(object sender, RoutedEventArgs e)
        {
            gbIPv4GetIPHand.IsEnabled = false;
            rbIPv4GetDNSAuto.IsEnabled = true;
            tiStandbySetup.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Manual IP needs manual DNS, so automatic DNS is selected away and disabled, and the
        /// standby tab is hidden.
        /// </summary>
        private void rbIPv4GetIPHand_Click(object sender, RoutedEventArgs e)
        {
            gbIPv4GetIPHand.IsEnabled= true;
            rbIPv4GetDNSHand.IsChecked = true;
            gbIPv4GetDNSHand.IsEnabled = true;
            rbIPv4GetDNSAuto.IsEnabled = false;
            cbIPv4CheckSetupOnExit.IsEnabled = true;
            tiStandbySetup.Visibility = Visibility.Collapsed;
        }

        private void rbIPv4GetDNSAuto_Click(object sender, RoutedEventArgs e)
        {
            gbIPv4GetDNSHand.IsEnabled = false;
            cbIPv4CheckSetupOnExit.IsEnabled = false;
        }

        private void rbIPv4GetDNSHand_Click(object sender, RoutedEventArgs e)
        {
            gbIPv4GetDNSHand.IsEnabled = true;
            cbIPv4CheckSetupOnExit.IsEnabled = true;
        }

        /// <summary>
        /// The standby exit-check box is unchecked here and checked again by the manual handler
        /// below.
        /// </summary>
        private void rbIPv4StandbyGetIPAuto_Click(object sender, RoutedEventArgs e)
        {
            gbIPv4StandbyGetIPHand.IsEnabled = false;
            cbIPv4StandbyCheckSetupOnExit.IsChecked = false;
        }

        private void rbIPv4StandbyGetIPHand_Click(object sender, RoutedEventArgs e)
        {
            gbIPv4StandbyGetIPHand.IsEnabled = true;
            cbIPv4StandbyCheckSetupOnExit.IsChecked = true;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Joins the four mask boxes into a dotted string such as 255.255.255.0. MaskToLen's
            // result is written to the prefix box before the controls are collected, so the saved
            // prefix matches the mask.
            tbIPv4SubnetPreLength.Text = Convert.ToString(XWin10.Common.GlobalConfig.MaskToLen(iptbIPv4Mask.part1.Text+"."+iptbIPv4Mask.part2.Text + "." + iptbIPv4Mask.part3.Text + "." + iptbIPv4Mask.part4.Text));
            List<object> con = new List<object>() {rbIPv4GetIPAuto, rbIPv4GetIPHand, iptbIPv4IP,
                iptbIPv4Mask, tbIPv4SubnetPreLength, iptbIPv4Gateway, rbIPv4GetDNSAuto, rbIPv4GetDNSHand,
                iptbIPv4FirstDNS, iptbIPv4SecondDNS, cbIPv4CheckSetupOnExit,
                rbIPv4StandbyGetIPAuto, rbIPv4StandbyGetIPHand, iptbIPv4StandbyIP,
                iptbIPv4StandbyMask, iptbIPv4StandbyGateway, iptbIPv4StandbyFirstDNS,
                iptbIPv4StandbySecondDNS, iptbIPv4StandbyFirstWINS, iptbIPv4StandbySecondWINS,
                cbIPv4StandbyCheckSetupOnExit };
            // Tag must be set on the window, because calling ToString on a null Tag throws before
            // anything is saved.
            XWin10.Common.GlobalConfig.Save(con, this.Title.ToString(), this.Tag.ToString(), false);
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without calling Save, so changes made in the window are not passed on.
            this.Close();
        }
    }
}
