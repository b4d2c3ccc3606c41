/*
 * Public network firewall page: its two check boxes go to GlobalConfig.Init at construction,
 * loading sets the host window's title, and each save passes only the clicked control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    public partial class PagePublicNetwork : Page
    {
        public PagePublicNetwork()
        {
            this.InitializeComponent();
            GlobalConfig.Init(new System.Collections.Generic.List<object>() { cbPublicNetworkFirewall, cbPublicNetworkInLink }, false);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs later on the UI thread; casting the host to SecurityCenterWindow throws if
            // another window hosts the page.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ((SecurityCenterWindow)Window.GetWindow(this)).labelTitle.Text = "公用网络";
            }));
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Uses the overload taking one sender, unlike the list form used in the constructor.
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
    }
}
