/*
 * Hosts the advanced IPv4 settings dialog, whose add and edit buttons each open one sub-dialog
 * modally. Each click builds a fresh child window, so no state carries over between openings.
 * Nothing is read back from a child after it closes.
 */
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// IPv4SetupAdvancedWindow.xaml 的交互逻辑
    /// </summary>
    public partial class IPv4SetupAdvancedWindow : Window
    {
        public IPv4SetupAdvancedWindow()
        {
            InitializeComponent();
        }

        private void btnDelIP_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnDelGateway_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnAddIP_Click(object sender, RoutedEventArgs e)
        {
            IPv4SetupAdvancedIPAddressAddWindow page = new IPv4SetupAdvancedIPAddressAddWindow();
            // ShowDialog blocks here until the child window closes, and its nullable bool result
            // is discarded.
            page.ShowDialog();
        }

        private void btnAddGateway_Click(object sender, RoutedEventArgs e)
        {
            IPv4SetupAdvancedGatewayAddressAddWindow page = new IPv4SetupAdvancedGatewayAddressAddWindow();
            page.ShowDialog();
        }

        private void btnEditDNS_Click(object sender, RoutedEventArgs e)
        {
            IPv4SetupAdvancedDNSAddressEditWindow page = new IPv4SetupAdvancedDNSAddressEditWindow();
            page.ShowDialog();
        }

        private void btnEditDNSSuffix_Click(object sender, RoutedEventArgs e)
        {
            IPv4SetupAdvancedDNSSuffixEditWindow page = new IPv4SetupAdvancedDNSSuffixEditWindow();
            page.ShowDialog();
        }

        private void btnEditWINS_Click(object sender, RoutedEventArgs e)
        {
            // The WINS edit dialog opens on the same pattern, so any values entered there stay
            // inside that window.
            IPv4SetupAdvancedWINSAddressEditWindow page = new IPv4SetupAdvancedWINSAddressEditWindow();
            page.ShowDialog();
        }
    }
}
