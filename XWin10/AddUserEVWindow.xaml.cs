/*
 * A dialog for entering one user environment variable as a name and a value. It works like the
 * system-variable dialog, but Save passes the trimmed pair to GlobalConfig.Add under
 * "datagridUserEV". Either browse button can replace the value with a selected folder or file path
 * before saving, and Cancel closes the window without calling GlobalConfig.
 */
using System.Windows;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// AddUserEVWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AddUserEVWindow : Window
    {
        public AddUserEVWindow(string name, string value)
        {
            this.InitializeComponent();
            this.tbUserVName.Text = name;
            this.tbUserVValue.Text = value;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Trimming happens here rather than when the boxes are filled. Both Title and Tag must
            // be non-null because ToString is called on each.
            GlobalConfig.Add("datagridUserEV", "用户环境变量", this.tbUserVName.Text.Trim(), this.tbUserVValue.Text.Trim(),
                                                this.Title.ToString(), this.Tag.ToString());
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnFolderBrowserDialog_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult result = dialog.ShowDialog();
            // Every result other than Cancel is treated as a selection.
            if (result == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            string path = dialog.SelectedPath.Trim();
            this.tbUserVValue.Text = path;
        }

        private void btnOpenFileDialog_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Title = "选择文件";
            dialog.Filter = "所有文件|*.*";
            dialog.FileName = string.Empty;
            dialog.FilterIndex = 1;
            dialog.RestoreDirectory = true;
            dialog.DefaultExt = "zip";
            System.Windows.Forms.DialogResult result = dialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            // A file path replaces whatever value was typed or passed to the constructor.
            string path = dialog.FileName;
            this.tbUserVValue.Text = path;
        }
    }
}
