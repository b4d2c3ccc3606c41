/*
 * A dialog that switches protection on or off for one named item. The constructor appends the name
 * to the title and checks the enable option only when the given value is "启用". Confirm and Apply
 * both map the checked option to "启用" or "关闭" and pass it to GlobalConfig.Add under
 * "datagridSystemProtectionSetup". Confirm then closes the window, while Apply keeps it open.
 */
using System.Windows;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// SetupSystemProtectionWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupSystemProtectionWindow : Window
    {
        /// <summary>
        /// name is fixed by the constructor; value is overwritten each time Confirm or Apply maps a
        /// checked option.
        /// </summary>
        private string name = string.Empty;
        private string value = string.Empty;
        public SetupSystemProtectionWindow(string name, string value)
        {
            this.InitializeComponent();
            // The name is appended to the title, so the Title later passed to GlobalConfig.Add
            // includes it.
            this.Title += name;
            this.name = name;
            this.value = value;
            // Only the exact string "启用" selects enable; any other value, including an empty one,
            // selects disable.
            if (this.value == "启用")
            {
                rbEnableSystemProtection.IsChecked = true;
            } else {
                rbDisableSystemProtection.IsChecked = true;
            }
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // If neither option is checked, value keeps its previous contents and is passed on
            // unchanged.
            if (rbEnableSystemProtection.IsChecked == true)
            {
                value = "启用";
            }
            else if (rbDisableSystemProtection.IsChecked == true)
            {
                value = "关闭";
            }
            GlobalConfig.Add("datagridSystemProtectionSetup", "保护设置", name, value,
                                                this.Title.ToString(), this.Tag.ToString());
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Does the same mapping and hand-off as Confirm but leaves the window open, so it can be
        /// used repeatedly.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (rbEnableSystemProtection.IsChecked == true)
            {
                value = "启用";
            }
            else if (rbDisableSystemProtection.IsChecked == true)
            {
                value = "关闭";
            }
            GlobalConfig.Add("datagridSystemProtectionSetup", "保护设置", name, value,
                                                this.Title.ToString(), this.Tag.ToString());
        }
    }
}
