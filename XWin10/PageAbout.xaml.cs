/*
 * About page: its save button passes the clicked control to GlobalConfig.Save, and its system-info
 * button opens a modal window.
 */
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    public partial class PageAbout : Page
    {
        public PageAbout()
        {
            InitializeComponent();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Title and Tag must be non-null here, since calling ToString on null throws.
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }

        private void btnSystemInfo_Click(object sender, RoutedEventArgs e)
        {
            SystemInfoWindow systemInfoWindow = new SystemInfoWindow();
            systemInfoWindow.ShowDialog();
        }
    }
}
