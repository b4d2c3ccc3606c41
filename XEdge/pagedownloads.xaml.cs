using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XEdge
{
    /// <summary>
    /// PageDownloads.xaml 的交互逻辑
    /// </summary>
    public partial class PageDownloads : Page
    {
        /// <summary>
        /// 构造
        /// </summary>
        public PageDownloads()
        {
            // Nothing is loaded from the shared store here, so the checkboxes start at their
            // markup state.
            InitializeComponent();
        }

        /// <summary>
        /// 保存事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
        }

    }
}
