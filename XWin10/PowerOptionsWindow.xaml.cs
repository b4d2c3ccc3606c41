/*
 * Power options menu whose only button replaces this window with a new
 * PowerOptionsSystemSetupWindow; that window's Save and Cancel open a new instance of this one.
 */
using System.Windows;
using System.Windows.Controls;

using XWin10.Common;

namespace XWin10
{
    public partial class PowerOptionsWindow : Window
    {
        public PowerOptionsWindow(string title = "")
        {
            InitializeComponent();
        }

        private void btnSetupPowerButton_Click(object sender, RoutedEventArgs e)
        {
            // Navigate to PowerOptionsSystemSetupWindow
            PowerOptionsSystemSetupWindow powerOptionsSystemSetupWindow = new PowerOptionsSystemSetupWindow();
            powerOptionsSystemSetupWindow.Show();
            Close();
        }
    }
}
