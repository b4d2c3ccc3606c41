/*
 * A page whose code-behind does nothing but call InitializeComponent.
 */
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageRecovery.xaml 的交互逻辑
    /// </summary>
    public partial class PageRecovery : Page
    {
        public PageRecovery()
        {
            InitializeComponent();
        }
    }
}
