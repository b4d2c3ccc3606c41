/*
 * Code-behind for the languages settings page, which only loads its XAML layout.
 */
using System.Windows.Controls;

namespace XEdge
{
    /// <summary>
    /// PageLanguages.xaml 的交互逻辑
    /// </summary>
    public partial class PageLanguages : Page
    {
        public PageLanguages()
        {
            InitializeComponent();
        }
    }
}
