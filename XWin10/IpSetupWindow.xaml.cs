/*
 * Edits IP settings: a combo box picks automatic or manual mode, and manual mode shows check boxes
 * that reveal IPv4 and IPv6 field panels. Two hidden radio buttons carry the mode, so
 * GlobalConfig.Init and GlobalConfig.Save handle it alongside the other controls. The constructor
 * loads every control through Init, then rebuilds the combo, panels and window size from the
 * loaded values; ReWindowSize keeps the height and screen position in step with what is visible.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// IpSetupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class IpSetupWindow : Window
    {
        public IpSetupWindow()
        {
            InitializeComponent();

            // Every control goes to Init, including the fields of a family whose check box may be
            // off.
            List<object> objectList = new List<object>();
            objectList.Add(rbIPv4GetIPAuto);
            objectList.Add(rbIPv4GetIPHand);
            objectList.Add(cbIPv4);
            objectList.Add(iptbIPv4IP);
            objectList.Add(tbIPv4SubnetPreLength);
            objectList.Add(iptbIPv4Mask);
            objectList.Add(iptbIPv4Gateway);
            objectList.Add(iptbIPv4FirstDNS);
            objectList.Add(iptbIPv4SecondDNS);
            objectList.Add(cbIPv6);
            objectList.Add(IPv6IP);
            objectList.Add(IPv6SubnetPreLength);
            objectList.Add(IPv6Gateway);
            objectList.Add(IPv6FirstDNS);
            objectList.Add(IPv6SecondDNS);
            GlobalConfig.Init(objectList, false);

            //设定UI状态
            if (rbIPv4GetIPAuto.IsChecked == true)
            {
                // When this changes the index, SelectionChanged fires and cbAutoOrHand_Click
                // queues its own update, which sets the radio and the size again.
                cbAutoOrHand.SelectedIndex = 0;
                spHand.Visibility = Visibility.Collapsed;
            }
            else
            {
                cbAutoOrHand.SelectedIndex = 1;
                spHand.Visibility = Visibility.Visible;

                if (cbIPv4.IsChecked == true)
                {
                    spIPv4.Visibility = Visibility.Visible;
                }
                else
                {
                    spIPv4.Visibility = Visibility.Collapsed;
                }

                if (cbIPv6.IsChecked == true)
                {
                    spIPv6.Visibility = Visibility.Visible;
                }
                else
                {
                    spIPv6.Visibility = Visibility.Collapsed;
                }
            }

            //隐藏Hand单选框
            rbIPv4GetIPAuto.Visibility = Visibility.Collapsed;
            rbIPv4GetIPHand.Visibility = Visibility.Collapsed;
            ReWindowSize();
        }

        /// <summary>
        /// When IPv4 is on, the mask is rebuilt from the prefix length, so the saved mask matches
        /// it. An unchecked family's fields are left out of the list.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            List<object> objectList = new List<object>();
            objectList.Add(rbIPv4GetIPAuto);
            objectList.Add(rbIPv4GetIPHand);
            objectList.Add(cbIPv4);
            // int.Parse throws FormatException on an empty or non-numeric prefix length, in which
            // case nothing is saved and the window stays open.
            if (cbIPv4.IsChecked == true)
            {
                //掩码修改
                iptbIPv4Mask.Text = GlobalConfig.LenToMask(int.Parse(tbIPv4SubnetPreLength.Text.Trim()));
                objectList.Add(iptbIPv4IP);
                objectList.Add(tbIPv4SubnetPreLength);
                objectList.Add(iptbIPv4Mask);
                objectList.Add(iptbIPv4Gateway);
                objectList.Add(iptbIPv4FirstDNS);
                objectList.Add(iptbIPv4SecondDNS);
            }

            // The IPv6 check box itself is always saved; its fields only when it is checked.
            objectList.Add(cbIPv6);
            if (cbIPv6.IsChecked == true)
            {
                objectList.Add(IPv6IP);
                objectList.Add(IPv6SubnetPreLength);
                objectList.Add(IPv6Gateway);
                objectList.Add(IPv6FirstDNS);
                objectList.Add(IPv6SecondDNS);
            }
            GlobalConfig.Save(objectList, this.Title.ToString(), this.Tag.ToString(), false);
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void cbAutoOrHand_Click(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 means automatic and index 1 manual, the same mapping the constructor uses.
            if ((sender as ComboBox).SelectedIndex == 0)
            {
                // BeginInvoke queues the update on the dispatcher, so it runs after this
                // SelectionChanged handler returns rather than inside it.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (rbIPv4GetIPAuto != null) rbIPv4GetIPAuto.IsChecked = true;
                    spHand.Visibility = Visibility.Collapsed;
                    ReWindowSize();
                }));
            }
            else if ((sender as ComboBox).SelectedIndex == 1)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (rbIPv4GetIPAuto != null) rbIPv4GetIPHand.IsChecked = true;
                    spHand.Visibility = Visibility.Visible;
                    ReWindowSize();
                }));
            }
        }

        /// <summary>
        /// Re-reads the check boxes and resizes, showing or hiding the IPv4 and IPv6 panels.
        /// </summary>
        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            ReWindowSize();
        }

        /// <summary>
        /// Picks one of three heights: 200 in automatic mode, 340 in manual mode with neither
        /// family checked (both panels hidden), and 600 when at least one is checked, showing only
        /// the checked panels.
        /// </summary>
        private void ReWindowSize()
        {
            if ((cbAutoOrHand.SelectedIndex == 0))
            {
                this.Height = 200;
            }
            else
            {
                if ((cbIPv4.IsChecked == false)
                    && (cbIPv6.IsChecked == false))//未创建IPV4和IPV6
                {
                    this.Height = 340;
                    spIPv4.Visibility = Visibility.Collapsed;
                    spIPv6.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.Height = 600;
                    if (cbIPv4.IsChecked == true)
                    {
                        spIPv4.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        spIPv4.Visibility = Visibility.Collapsed;
                    }
                    if (cbIPv6.IsChecked == true)
                    {
                        spIPv6.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        spIPv6.Visibility = Visibility.Collapsed;
                    }
                }
            }
            // Centers the window in the work area; for example a 1920 by 1040 area at 0,0 and a
            // 500 by 600 window give Left 710 and Top 220.
            var area = SystemParameters.WorkArea;
            this.Left = (area.Width - this.Width) / 2 + area.Left;
            this.Top = (area.Height - this.Height) / 2 + area.Top;
        }
    }
}
