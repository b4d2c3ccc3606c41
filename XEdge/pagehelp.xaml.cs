/*
 * Code-behind for the help page, which only loads its XAML layout.
 */
using System.Windows.Controls;

namespace XEdge
{
    /// <summary>
    /// PageHelp.xaml 的交互逻辑
    /// </summary>
    public partial class PageHelp : Page
    {
        public PageHelp()
        {
            InitializeComponent();
        }
    }
}
