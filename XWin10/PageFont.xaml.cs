/*
 * Page whose code-behind does nothing but load its XAML-defined content in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageFont.xaml 的交互逻辑
    /// </summary>
    public partial class PageFont : Page
    {
        public PageFont()
        {
            this.InitializeComponent();
        }
    }
}
