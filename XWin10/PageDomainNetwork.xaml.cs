/*
 * Domain network firewall page: its two check boxes go to GlobalConfig.Init at construction,
 * loading sets the host window's title, and each save passes only the clicked control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    public partial class PageDomainNetwork : Page
    {
        public PageDomainNetwork()
        {
            this.InitializeComponent();
            GlobalConfig.Init(new System.Collections.Generic.List<object>() { cbDomainNetworkFirewall, cbDomainNetworkInLink }, false);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Queued on the dispatcher so it runs after loading; the cast throws unless the page
            // is hosted in a SecurityCenterWindow.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ((SecurityCenterWindow)Window.GetWindow(this)).labelTitle.Text = "域网络";
            }));
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Passes the clicked control itself, not the list given to Init.
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
    }
}
