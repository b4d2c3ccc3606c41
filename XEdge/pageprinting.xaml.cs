/*
 * Code-behind for the printing settings page, which only loads its XAML layout.
 */
using System.Windows.Controls;

namespace XEdge
{
    /// <summary>
    /// PagePrinting.xaml 的交互逻辑
    /// </summary>
    public partial class PagePrinting : Page
    {
        public PagePrinting()
        {
            InitializeComponent();
        }
    }
}
