/*
 * A page with three buttons, each creating a new domain, private or public network page and
 * navigating to it through the NavigationService of whatever hosts this page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace XWin10
{
    /// <summary>
    /// PageFirewallAndNetworkProtection.xaml 的交互逻辑
    /// </summary>
    public partial class PageFirewallAndNetworkProtection : Page
    {
        public PageFirewallAndNetworkProtection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A new page instance is made on every click, so nothing carries over between visits. This
        /// needs a navigation host, because NavigationService is null without one.
        /// </summary>
        private void btnDomainNetwork_Click(object sender, RoutedEventArgs e)
        {
            XWin10.PageDomainNetwork pageDomainNetwork = new PageDomainNetwork();
            NavigationService.Navigate(pageDomainNetwork);
        }

        private void btnPrivateNetwork_Click(object sender, RoutedEventArgs e)
        {
            XWin10.PagePrivateNetwork pagePrivateNetwork = new PagePrivateNetwork();
            NavigationService.Navigate(pagePrivateNetwork);
        }

        private void btnPublicNetwork_Click(object sender, RoutedEventArgs e)
        {
            XWin10.PagePublicNetwork pagePublicNetwork = new PagePublicNetwork();
            NavigationService.Navigate(pagePublicNetwork);
        }
    }
}
