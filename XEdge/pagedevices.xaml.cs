/*
 * Code-behind for the devices settings page, which only loads its XAML layout.
 */
using System.Windows.Controls;

namespace XEdge
{
    /// <summary>
    /// PageDevices.xaml 的交互逻辑
    /// </summary>
    public partial class PageDevices : Page
    {
        public PageDevices()
        {
            InitializeComponent();
        }
    }
}
