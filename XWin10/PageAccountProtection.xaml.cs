/*
 * Code-behind for a page that only loads its XAML content and has no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageAccountProtection.xaml 的交互逻辑
    /// </summary>
    public partial class PageAccountProtection : Page
    {
        public PageAccountProtection()
        {
            InitializeComponent();
        }
    }
}
