/*
 * Code-behind for the cookie settings page, which only loads its XAML layout.
 */
using System.Windows.Controls;

namespace XEdge
{
    /// <summary>
    /// PageCookie.xaml 的交互逻辑
    /// </summary>
    public partial class PageCookie : Page
    {
        public PageCookie()
        {
            InitializeComponent();
        }
    }
}
