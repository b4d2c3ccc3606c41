/*
 * The constructor runs only InitializeComponent, and no handlers are defined in this class.
 */
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageFamilyOptions.xaml 的交互逻辑
    /// </summary>
    public partial class PageFamilyOptions : Page
    {
        public PageFamilyOptions()
        {
            InitializeComponent();
        }
    }
}
