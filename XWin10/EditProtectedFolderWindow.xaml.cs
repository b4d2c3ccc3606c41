/*
 * Edits a single protected-folder text box: GlobalConfig.Init fills it when the window opens, Save
 * stores it under the window's Title and Tag, and then the window closes; Cancel closes without
 * saving.
 */
using System.Windows;
using XWin10.Common;

namespace XWin10
{
    public partial class EditProtectedFolderWindow : Window
    {
        public EditProtectedFolderWindow()
        {
            this.InitializeComponent();
            GlobalConfig.Init(new System.Collections.Generic.List<object>() { tbProtectedFolder }, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Title and Tag must both be set, since ToString is called on each of them.
            GlobalConfig.Save(new System.Collections.Generic.List<object>() { tbProtectedFolder }, this.Title.ToString(), this.Tag.ToString(), false); this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e) { this.Close(); }
    }
}
