/*
 * Code-behind for the family safety page, which only loads its XAML layout.
 */
using System.Windows.Controls;

namespace XEdge
{
    /// <summary>
    /// PageFamilySafety.xaml 的交互逻辑
    /// </summary>
    public partial class PageFamilySafety : Page
    {
        public PageFamilySafety()
        {
            InitializeComponent();
        }
    }
}
