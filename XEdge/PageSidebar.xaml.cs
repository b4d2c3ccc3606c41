/*
 * Code-behind for a WPF page; its constructor loads the controls declared in XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace XEdge
{
    /// <summary>
    /// PageSidebar.xaml 的交互逻辑
    /// </summary>
    public partial class PageSidebar : Page
    {
        public PageSidebar()
        {
            InitializeComponent();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
