/*
 * Code-behind for a static page: the constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageActivate.xaml 的交互逻辑
    /// </summary>
    public partial class PageActivate : Page
    {
        public PageActivate()
        {
            InitializeComponent();
        }
    }
}
