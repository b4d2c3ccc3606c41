/*
 * Tracking-protection settings page that keeps three controls consistent. The checkbox
 * cbTrackingProtection enables or greys out the level list lbTrackingProtection and the InPrivate
 * checkbox. Selecting index 2 in the list forces the InPrivate checkbox on and locks it. The
 * constructor passes the controls to GlobalConfig.Init and then derives enabled state and text
 * colour from what they hold. The save button and the list click pass their sender to
 * GlobalConfig.Save with the page Title and Tag, then reapply part of that logic, and a button
 * opens ClearBrowseDataWindow with this page's Tag.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using XWin10.Common;

namespace XEdge
{
    /// <summary>
    /// Interaction logic for PagePrivacy.xaml
    /// </summary>
    public partial class PagePrivacy : Page
    {
        public PagePrivacy()
        {
            InitializeComponent();

            // Only these three controls go to GlobalConfig.Init; tbAlwaysStrictInPrivate is
            // recoloured below but is not passed in.
            List<object> controls = new List<object>
            {
                 cbTrackingProtection,
                 lbTrackingProtection,
                 cbAlwaysStrictTrackingProtectionInPrivate,

               
            };

            GlobalConfig.Init(controls, false);
            // Runs after Init, so it reads whatever state the controls hold once Init returns.
            // IsChecked is a bool?, so only an explicit false greys things out, and null
            // (indeterminate) is treated as on.
            if (cbTrackingProtection.IsChecked == false)
            {
                lbTrackingProtection.IsEnabled = false;
                cbAlwaysStrictTrackingProtectionInPrivate.IsEnabled = false;
                lbTrackingProtection.Foreground = Brushes.Gray;
                tbAlwaysStrictInPrivate.Foreground = Brushes.Gray;
            }
            else
            {
                lbTrackingProtection.IsEnabled = true;
                cbAlwaysStrictTrackingProtectionInPrivate.IsEnabled = true;
                lbTrackingProtection.Foreground = Brushes.Black;
                tbAlwaysStrictInPrivate.Foreground = Brushes.Black;
            }

            // Index 2 overrides the block above: the InPrivate option is forced checked and
            // disabled, even when tracking protection is on.
            if(lbTrackingProtection.SelectedIndex==2)
            {
                cbAlwaysStrictTrackingProtectionInPrivate.IsChecked = true;
                cbAlwaysStrictTrackingProtectionInPrivate.IsEnabled = false;
                tbAlwaysStrictInPrivate.Foreground = Brushes.Gray;
            }
            else
            {
                // Any other index gives the same result as the first block: the InPrivate checkbox
                // is enabled exactly when tracking protection is not explicitly off.
                cbAlwaysStrictTrackingProtectionInPrivate.IsEnabled = cbTrackingProtection.IsChecked != false;
                tbAlwaysStrictInPrivate.Foreground = cbTrackingProtection.IsChecked == false ? Brushes.Gray : Brushes.Black;
            }
        }

        /// <summary>
        /// Saves first, then refreshes enablement from the checkbox only. The index-2 lock is not
        /// reapplied, so saving with index 2 and tracking on leaves the InPrivate checkbox enabled.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());

            if (cbTrackingProtection.IsChecked == false)
            {
                lbTrackingProtection.IsEnabled = false;
                cbAlwaysStrictTrackingProtectionInPrivate.IsEnabled = false;
                lbTrackingProtection.Foreground = Brushes.Gray;
                tbAlwaysStrictInPrivate.Foreground = Brushes.Gray;
            }
            else
            {
                lbTrackingProtection.IsEnabled = true;
                cbAlwaysStrictTrackingProtectionInPrivate.IsEnabled = true;
                lbTrackingProtection.Foreground = Brushes.Black;
                tbAlwaysStrictInPrivate.Foreground = Brushes.Black;
            }
        }

        private void btnAppearance_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Also wired to lbEnhanceWebSecurity; only a click on lbTrackingProtection while tracking
        /// protection is on changes the InPrivate option.
        /// </summary>
        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            // Saves on every click of either list before any branch, so an lbEnhanceWebSecurity
            // click is saved even though it changes nothing else here.
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
            if (sender == lbTrackingProtection && lbTrackingProtection.SelectedIndex == 2)
            {
                cbAlwaysStrictTrackingProtectionInPrivate.IsChecked = true;
                cbAlwaysStrictTrackingProtectionInPrivate.IsEnabled = false;
                tbAlwaysStrictInPrivate.Foreground = Brushes.Gray;
            }
            else if (sender == lbTrackingProtection && cbTrackingProtection.IsChecked != false)
            {
                // Any index other than 2 on lbTrackingProtection, with tracking protection on,
                // clears the forced check and unlocks the InPrivate option. With tracking off,
                // nothing changes.
                cbAlwaysStrictTrackingProtectionInPrivate.IsChecked = false;
                cbAlwaysStrictTrackingProtectionInPrivate.IsEnabled = true;
                tbAlwaysStrictInPrivate.Foreground = Brushes.Black;
            }
        }
        private void btnSelectClearContent_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the window closes, and the Tag copied here is the same value
            // the page passes to GlobalConfig.Save.
            ClearBrowseDataWindow d = new ClearBrowseDataWindow();
            d.Tag = this.Tag;
            d.ShowDialog();
        }

        private void btnSelectClearIEContent_Click(object sender, RoutedEventArgs e)
        {


        }

        private void cbDNSProvider_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = (sender as ComboBox).SelectedItem as ComboBoxItem;
            if(item != null)
            {
                (sender as ComboBox).SelectedValue = "dddddddddd";
            }
        }
    }
}
