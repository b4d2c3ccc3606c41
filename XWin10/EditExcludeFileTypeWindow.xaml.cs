/*
 * Edits the excluded file type setting: the constructor hands tbExcludeFileType to
 * GlobalConfig.Init, Save passes it to GlobalConfig.Save and then closes, and Cancel closes
 * without saving.
 */
using System.Windows;
using XWin10.Common;

namespace XWin10
{
    public partial class EditExcludeFileTypeWindow : Window
    {
        public EditExcludeFileTypeWindow()
        {
            this.InitializeComponent();
            GlobalConfig.Init(new System.Collections.Generic.List<object>() { tbExcludeFileType }, false);
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Title and Tag go to GlobalConfig.Save as strings, so Tag must be set or ToString
            // throws before anything is saved or closed.
            GlobalConfig.Save(new System.Collections.Generic.List<object>() { tbExcludeFileType }, this.Title.ToString(), this.Tag.ToString(), false); this.Close();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e) { this.Close(); }
    }
}
