/*
 * Code-behind for the reset settings page, which only loads its XAML layout.
 */
using System.Windows.Controls;

namespace XEdge
{
    /// <summary>
    /// PageReset.xaml 的交互逻辑
    /// </summary>
    public partial class PageReset : Page
    {
        public PageReset()
        {
            InitializeComponent();
        }
    }
}
