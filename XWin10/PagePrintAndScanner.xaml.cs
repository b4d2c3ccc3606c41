/*
 * Builds the page from its XAML in the constructor and defines no further behaviour here.
 */
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PagePrintAndScanner.xaml 的交互逻辑
    /// </summary>
    public partial class PagePrintAndScanner : Page
    {
        public PagePrintAndScanner()
        {
            InitializeComponent();
        }
    }
}
