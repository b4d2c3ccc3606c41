/*
 * A page whose two buttons each create a new page, setup or scan options, and navigate to it
 * through the host's NavigationService.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace XWin10
{
    /// <summary>
    /// PageVirusAndThreatProtection.xaml 的交互逻辑
    /// </summary>
    public partial class PageVirusAndThreatProtection : Page
    {
        public PageVirusAndThreatProtection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A new page is made on each click. NavigationService is set only while this page sits in
        /// a navigation host, such as SecurityCenterWindow's pageFrame.
        /// </summary>
        private void btnManageSetup_Click(object sender, RoutedEventArgs e)
        {
            XWin10.PageVirusAndThreatProtectionSetup pageVirusAndThreatProtectionSetup = new PageVirusAndThreatProtectionSetup();
            NavigationService.Navigate(pageVirusAndThreatProtectionSetup);
        }

        private void btnScanOptions_Click(object sender, RoutedEventArgs e)
        {
            XWin10.PageScanOptions pageScanOptions = new PageScanOptions();
            NavigationService.Navigate(pageScanOptions);
        }
    }
}
