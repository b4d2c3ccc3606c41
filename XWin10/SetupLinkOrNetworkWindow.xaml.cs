/*
 * The first step of the connection flow: clicking the first list entry opens the next step and
 * passes this window to it; Cancel closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace XWin10
{
    /// <summary>
    /// SetupLinkOrNetworkWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupLinkOrNetworkWindow : Window
    {
        public SetupLinkOrNetworkWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 连接到 Internet（LinkInternetWindow 会关闭本窗口）
        /// </summary>
        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            // Only the first entry leads on; clicks on other entries, or with nothing selected,
            // are ignored.
            if ((sender as ListBox).SelectedIndex == 0)
            {
                LinkInternetWindow linkInternetWindow = new LinkInternetWindow(this);
                // The window is opened with Show, not ShowDialog, so this handler returns at once
                // and the new window takes over the flow.
                linkInternetWindow.Show();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
