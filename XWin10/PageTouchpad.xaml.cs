/*
 * Constructing this page loads its XAML layout, and no other code runs.
 */
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageTouchpad.xaml 的交互逻辑
    /// </summary>
    public partial class PageTouchpad : Page
    {
        public PageTouchpad()
        {
            InitializeComponent();
        }
    }
}
