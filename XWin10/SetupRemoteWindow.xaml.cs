/*
 * Loads the network level authentication checkbox through GlobalConfig and saves on request. The
 * owning SystemWindow is kept so that Home can show it again before this window closes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// SetupRemoteWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupRemoteWindow : Window
    {
        private SystemWindow parentWindows = null;

        public SetupRemoteWindow(SystemWindow mMyOwner)
        {
            InitializeComponent();
            this.parentWindows = mMyOwner;
            GlobalConfig.Init(new List<object>()
            {
                cbRemoteRequireNetworkLevel
            }, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Passes the clicked button itself to Save, not the checkbox.
            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            // Shows the owner before closing so that one of the two windows stays visible.
            this.parentWindows.Show();
            this.Close();
        }
    }
}
