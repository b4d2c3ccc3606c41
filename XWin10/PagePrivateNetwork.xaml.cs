/*
 * Private network firewall page: its two check boxes go to GlobalConfig.Init at construction,
 * loading sets the host window's title, and each save passes only the clicked control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    public partial class PagePrivateNetwork : Page
    {
        public PagePrivateNetwork()
        {
            this.InitializeComponent();
            GlobalConfig.Init(new System.Collections.Generic.List<object>() { cbPrivateNetworkFirewall, cbPrivateNetworkInLink }, false);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Deferred through the dispatcher; the host must be a SecurityCenterWindow or the cast
            // throws.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ((SecurityCenterWindow)Window.GetWindow(this)).labelTitle.Text = "专用网络";
            }));
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Only sender is saved, with this page's Title and Tag as extra arguments.
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
    }
}
