/*
 * Network status page that opens a link list window from its first list entry. Its Ethernet button
 * opens an EthernetSetupWindow while the hosting NetworkWindow is hidden. The host is kept in
 * mMyOwner so SubWindowClosed can show it again when that window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageStatus.xaml 的交互逻辑
    /// </summary>
    public partial class PageStatus : Page
    {
        /// <summary>
        /// Filled by btnEthernet_Click and read by SubWindowClosed; it stays null until the
        /// Ethernet button is first used.
        /// </summary>
        NetworkWindow mMyOwner = null;

        public PageStatus()
        {
            InitializeComponent();
           
        }

        //网络
        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            if ((sender as ListBox).SelectedIndex == 0)
            {
                NetworkWindow owner = (NetworkWindow)Window.GetWindow(this);
                NetworkLinkListWindow window = new NetworkLinkListWindow();
                window.Show();
            }         
        }
        
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }

        private void btnEthernet_Click(object sender, RoutedEventArgs e)
        {
           mMyOwner = (NetworkWindow)Window.GetWindow(this); //当前页面所在的窗体
            EthernetSetupWindow window1 = new EthernetSetupWindow(mMyOwner);
            window1.Closed += new EventHandler(SubWindowClosed);
            window1.Show();
            mMyOwner.Hide();//隐藏父窗体
        }

        public void SubWindowClosed(object sender, EventArgs e)
        {
            // Any exception from Show, such as one raised when the host has closed in the
            // meantime, is swallowed.
            try
            {
                mMyOwner.Show();//显示父窗体
            }
            catch { }
        }
    }
}
