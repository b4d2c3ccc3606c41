/*
 * Edits the excluded folder setting: the constructor hands tbExcludeFolder to GlobalConfig.Init,
 * Save passes it to GlobalConfig.Save and then closes, and Cancel closes without saving.
 */
using System.Windows;
using XWin10.Common;

namespace XWin10
{
    public partial class EditExcludeFolderWindow : Window
    {
        public EditExcludeFolderWindow()
        {
            this.InitializeComponent();
            GlobalConfig.Init(new System.Collections.Generic.List<object>() { tbExcludeFolder }, false);
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Tag must be set or ToString throws before the save call, leaving the window open.
            GlobalConfig.Save(new System.Collections.Generic.List<object>() { tbExcludeFolder }, this.Title.ToString(), this.Tag.ToString(), false); this.Close();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e) { this.Close(); }
    }
}
