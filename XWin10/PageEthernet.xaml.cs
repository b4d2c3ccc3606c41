/*
 * Ethernet settings page. Save passes through to GlobalConfig.Save, and clicking the first list
 * entry opens a SingleWindow for "Ethernet" from the hosting NetworkWindow.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageEthernet.xaml 的交互逻辑
    /// </summary>
    public partial class PageEthernet : Page
    {
        public PageEthernet()
        {
            InitializeComponent();

        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            if ((sender as ListBox).SelectedIndex == 0)
            {
                // Assumes the page is hosted in a NetworkWindow. The flag is raised before the new
                // window opens, so that host's closing handler will not prompt.
                NetworkWindow mMyOwner = (NetworkWindow)Window.GetWindow(this);
                mMyOwner.IsSwitchWindows = true;
                SingleWindow searchSingleWindow = new SingleWindow(mMyOwner, "Ethernet");
                searchSingleWindow.ShowEx();
            }
        }
    }
}
