/*
 * Display-only page: constructing it just loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageFindMydevice.xaml 的交互逻辑
    /// </summary>
    public partial class PageFindMydevice : Page
    {
        public PageFindMydevice()
        {
            InitializeComponent();
        }
    }
}
