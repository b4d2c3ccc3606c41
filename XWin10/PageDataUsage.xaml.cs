/*
 * Data usage settings page whose save button hands the clicked control and the page's Title and
 * Tag to GlobalConfig.Save.
 */
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageDataUsage.xaml 的交互逻辑
    /// </summary>
    public partial class PageDataUsage : Page
    {
        public PageDataUsage()
        {
            InitializeComponent();

        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }
    }
}
