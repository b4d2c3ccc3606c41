/*
 * Lists network connections and opens a modal properties window for the first one.
 */
using System.Windows;

namespace XWin10
{
    /// <summary>
    /// NetworkLinkListWindow.xaml 的交互逻辑：网络连接列表
    /// </summary>
    public partial class NetworkLinkListWindow : Window
    {
        public NetworkLinkListWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 打开所选连接的属性
        /// </summary>
        private void btnSetup_Click(object sender, RoutedEventArgs e)
        {
            // Only the first entry has a properties window; any other selection, or no selection
            // (index -1), does nothing.
            if (listbox1.SelectedIndex == 0)
            {
                LocalLinkSetupWindow window = new LocalLinkSetupWindow();
                window.Owner = this;
                window.ShowDialog();
            }
        }
    }
}
