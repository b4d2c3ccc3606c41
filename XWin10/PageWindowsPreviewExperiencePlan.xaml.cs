/*
 * The constructor only calls InitializeComponent, so the content of this page is defined in its
 * XAML markup.
 */
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageWindowsPreviewExperiencePlan.xaml 的交互逻辑
    /// </summary>
    public partial class PageWindowsPreviewExperiencePlan : Page
    {
        public PageWindowsPreviewExperiencePlan()
        {
            InitializeComponent();
        }
    }
}
