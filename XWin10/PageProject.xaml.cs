/*
 * Page whose constructor registers no controls. Its only handler passes the clicked control, the
 * page Title and the page Tag to GlobalConfig.Save.
 */
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageProject.xaml 的交互逻辑
    /// </summary>
    public partial class PageProject : Page
    {
        public PageProject()
        {
            InitializeComponent();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            XWin10.Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
    }
}
