/*
 * Replaces the window that opened it: the caller is closed as soon as this one's controls are
 * built. Selecting the second list entry opens SetupNewLinkWindow with this window as its parent,
 * and Cancel just closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// LinkInternetWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LinkInternetWindow : Window
    {
        public LinkInternetWindow(Window parentWindow)
        {
            InitializeComponent();
            parentWindow.Close();
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            // Only index 1 reacts; clicks on other entries do nothing.
            if ((sender as ListBox).SelectedIndex == 1)//已经创建新链接
            {
                SetupNewLinkWindow setupNewLinkWindow = new SetupNewLinkWindow(this);
                setupNewLinkWindow.Show();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
