/*
 * Code-behind for the IPv6 settings dialog, whose advanced button opens the same advanced IPv4
 * dialog that IPv4SetupWindow uses, modally.
 */
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// IPv6SetupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class IPv6SetupWindow : Window
    {
        public IPv6SetupWindow()
        {
            InitializeComponent();
        }

        private void btnAdvancedSetup_Click(object sender, RoutedEventArgs e)
        {
            IPv4SetupAdvancedWindow page = new IPv4SetupAdvancedWindow();
            page.ShowDialog();
        }
    }
}
