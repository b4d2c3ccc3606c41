/*
 * Code-behind for the profiles page; it only builds the XAML-defined UI, and PageSetup shows this
 * page first.
 */
using System.Windows;
using System.Windows.Controls;

using XWin10.Common;

namespace XEdge
{
    /// <summary>
    /// Interaction logic for PageProfiles.xaml
    /// </summary>
    public partial class PageProfiles : Page
    {
      
        public PageProfiles()
        {
            InitializeComponent();
           
        }
    }
}
