/*
 * Code-behind for the system settings page, which only loads its XAML layout.
 */
using System.Windows.Controls;

namespace XEdge
{
    /// <summary>
    /// PageSystem.xaml 的交互逻辑
    /// </summary>
    public partial class PageSystem : Page
    {
        public PageSystem()
        {
            InitializeComponent();
        }
    }
}
