/*
 * Lets the user pick a list item and open a settings dialog for either of the two items that have
 * one. listbox1_Click stores index 3 or 4 and enables the setup button. btnSetup_Click opens the
 * IPv6 dialog for index 3 and the IPv4 dialog for index 4.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace XWin10
{
    /// <summary>
    /// LocalLinkSetupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LocalLinkSetupWindow : Window
    {
        /// <summary>
        /// Holds -1 until index 3 or 4 is clicked. It keeps its last value afterwards, but other
        /// listed items disable the button.
        /// </summary>
        int selectindex = -1;
        public LocalLinkSetupWindow()
        {
            InitializeComponent();
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            ListBox listbox = sender as ListBox;
            // Any index not listed, including -1 when nothing is selected, leaves the button as it
            // was.
            switch (listbox.SelectedIndex)
            {
                case 0:
                case 1:
                case 2:
                case 5:
                case 6:
                    btnSetup.IsEnabled = false;
                    break;
                case 3:
                    btnSetup.IsEnabled = true;
                    selectindex = listbox.SelectedIndex;
                    break;
                case 4:
                    btnSetup.IsEnabled = true;
                    selectindex = listbox.SelectedIndex;
                    break;
                default:
                    break;
            }
        }

        private void btnSetup_Click(object sender, RoutedEventArgs e)
        {
            switch (selectindex)
            {
                case 3: 
                    IPv6SetupWindow ipv6page = new IPv6SetupWindow();
                    ipv6page.ShowDialog();
                    break;
                case 4:
                    IPv4SetupWindow ipv4page = new IPv4SetupWindow();
                    ipv4page.ShowDialog();
                    break;
                default:
                    break;
            }
        }
    }
}
