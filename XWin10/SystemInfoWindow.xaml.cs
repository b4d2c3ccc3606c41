/*
 * Shows system information and opens the system setup window on request.
 */
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// SystemInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SystemInfoWindow : Window
    {
        public SystemInfoWindow()
        {
            InitializeComponent();
        }

        private void btnSetup_Click(object sender, RoutedEventArgs e)
        {
            SetupSystemWindow setupSystemWindow = new SetupSystemWindow();
            // ShowDialog blocks here until the setup window is closed.
            setupSystemWindow.ShowDialog();
        }
    }
}
