/*
 * A page whose only action opens the editor for the network name and password as a modal dialog.
 */
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageMovingHotSpots.xaml 的交互逻辑
    /// </summary>
    public partial class PageMovingHotSpots : Page
    {
        public PageMovingHotSpots()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 编辑网络名称和密码
        /// </summary>
        private void btnEditShareName_Click(object sender, RoutedEventArgs e)
        {
            EditShareNameWindow window = new EditShareNameWindow();
            // ShowDialog blocks until the editor closes; no Owner is set, so the dialog is not
            // tied to this page's window.
            window.ShowDialog();
        }
    }
}
