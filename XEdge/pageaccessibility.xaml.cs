/*
 * Code-behind for the accessibility settings page; it only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace XEdge
{
    /// <summary>
    /// PageAccessibility.xaml 的交互逻辑
    /// </summary>
    public partial class PageAccessibility : Page
    {
        public PageAccessibility()
        {
            InitializeComponent();
        }
    }
}
