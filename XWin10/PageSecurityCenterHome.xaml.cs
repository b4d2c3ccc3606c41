/*
 * Code-behind for the security window's home page; it only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageSecurityCenterHome.xaml 的交互逻辑
    /// </summary>
    public partial class PageSecurityCenterHome : Page
    {
        public PageSecurityCenterHome()
        {
            InitializeComponent();
        }
    }
}
