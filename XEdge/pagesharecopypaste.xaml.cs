/*
 * Code-behind for the share, copy and paste page; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace XEdge
{
    /// <summary>
    /// PageShareCopyPaste.xaml 的交互逻辑
    /// </summary>
    public partial class PageShareCopyPaste : Page
    {
        public PageShareCopyPaste()
        {
            InitializeComponent();
        }
    }
}
