/*
 * Display-only page; its constructor just loads the XAML layout.
 */
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageWLAN.xaml 的交互逻辑
    /// </summary>
    public partial class PageWLAN : Page
    {
        public PageWLAN()
        {
            InitializeComponent();
        }
    }
}
