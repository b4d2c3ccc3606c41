/*
 * Loads the computer name, domain and workgroup controls from stored configuration through
 * GlobalConfig, fills blank fields with fallback values, and keeps only the text box of the
 * selected membership type editable. InitializeComponent runs first so that the controls exist
 * before GlobalConfig.Init fills them. Confirm writes the same controls back with
 * GlobalConfig.Save and closes. Cancel closes without saving.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// SetupComputerNameWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupComputerNameWindow : Window
    {
        public SetupComputerNameWindow()
        {
            InitializeComponent();

            GlobalConfig.Init(new List<object>()
            {
                tbComputerName, rbDoMain, tbDoMain, rbWorkGroup, tbWorkGroup
            }, false);

            // A name that is empty or only whitespace after loading is replaced with a fixed
            // fallback name.
            if (tbComputerName.Text.Trim() == "")
            {
                tbComputerName.Text = "MS-XLIPKFPTHXFQ";
            }
            // Copies the final name, including any fallback, into the display text block.
            tbkComputerName.Text = tbComputerName.Text;

            if (tbWorkGroup.Text.Trim() == "")
            {
                tbWorkGroup.Text = "WorkGroup";
            }
            // If neither option is checked after loading, workgroup becomes the default, so
            // exactly one of the branches below always runs.
            if (rbDoMain.IsChecked != true) rbWorkGroup.IsChecked = true;
            if (rbWorkGroup.IsChecked == true)
            {
                tbWorkGroup.IsEnabled = true;
                tbDoMain.IsEnabled = false;
            }
            else if (rbDoMain.IsChecked == true)
            {
                tbWorkGroup.IsEnabled = false;
                tbDoMain.IsEnabled = true;
            }
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Saves the same five controls as Init, keyed by the window's Title and Tag.
            GlobalConfig.Save(new List<object>()
            {
                tbComputerName, rbDoMain, tbDoMain, rbWorkGroup, tbWorkGroup
            }, Title.ToString(), Tag.ToString(), false);
            this.Close();
        }

        private void rbDoMain_Click(object sender, RoutedEventArgs e)
        {
            tbWorkGroup.IsEnabled = false;
            tbDoMain.IsEnabled = true;
        }

        private void rbWorkGroup_Click(object sender, RoutedEventArgs e)
        {
            tbWorkGroup.IsEnabled = true;
            tbDoMain.IsEnabled = false;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
