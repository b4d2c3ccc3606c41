/*
 * Imports a shared test package chosen by the user into the local SQLite test table for the
 * current major. The package is a .tzip archive whose .t entry is named major code, underscore,
 * test code. btnImport_Click checks that name and compares the major code with
 * LoginUser.cur_major_id. It then extracts the archive into a per-test cache folder and reads the
 * .t JSON into a learn_test_full. An existing test with the same code is updated after the user
 * confirms; otherwise a new record is added, and each step appends a status line to tbMessage.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;
using MineVo.SModel;

namespace MineVo
{
    /// <summary>
    ///ImportTestShareWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ImportTestShareWindow : Window
    {
        /// <summary>
        /// Owner may be null, in which case the window has no owner.
        /// </summary>
        public ImportTestShareWindow(Window owner = null)
        {
            InitializeComponent();
            Owner = owner;
        }
        /// <summary>
        /// Only fills txtPath; nothing is read until Import is clicked, and cancelling the dialog
        /// keeps the previous path.
        /// </summary>
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog
            {
                Filter = "试卷包|*.tzip"
            };
            if (openFileDialog.ShowDialog() == true)
            {
                txtPath.Text = openFileDialog.FileName;
            }
        }
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only an exactly empty path is stopped here; a path to a missing file makes
                // File.OpenRead throw and lands in the catch below.
                if (txtPath.Text == string.Empty)
                {
                    MessageBox.Show("请选择要导入的数据源...");
                    return;
                }
                tbMessage.Text += "读取文件...\r\n";
                var ism = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(txtPath.Text));
                // Only the first matching .t entry is used below; if none is found, mCode and
                // testCode stay empty and the major check compares against an empty code.
                var dic = ZipHelper.Find(txtPath.Text, "*.t", "ZIP_PASSWORD_PLACEHOLDER");
                string entryName = string.Empty;
                string mCode = string.Empty;
                string testCode = string.Empty;
                string newpath = string.Empty;
                if (dic != null && dic.Count > 0)
                {
                    // Example: entry "12_T001.t" gives entryName "12_T001", mCode "12" and
                    // testCode "T001"; with "12_T0_01" testCode is only "T0", while entryName
                    // keeps the full name for reading the .t file.
                    entryName = System.IO.Path.GetFileNameWithoutExtension(dic[0]).Trim();
                    if (entryName.Contains("_"))
                    {
                        var arr = entryName.Split('_');
                        mCode = arr[0];
                        testCode = arr[1];
                        // testCode becomes a folder name under the cache path, so ".", ".." and
                        // names with separators or other invalid file-name characters are
                        // rejected.
                        if (!IsPlainFolderName(testCode))
                        {
                            MessageBox.Show("试卷包格式错误，无法解析！", "错误提示");
                            tbMessage.Text += "试卷包格式错误，无法解析！\r\n";
                            tbMessage.Text += "导入试卷...失败\r\n";
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("试卷包格式错误，无法解析！", "错误提示");
                        tbMessage.Text += "试卷包格式错误，无法解析！\r\n";
                        tbMessage.Text += "导入试卷...失败\r\n";
                        return;
                    }
                }
                // Compared as strings, so the package's major code must equal the id's decimal
                // text exactly; "012" does not match 12.
                if (LoginUser.cur_major_id.ToString() != mCode)
                {
                    MessageBox.Show("试卷包所属专业不符，无法解析！", "错误提示");
                    tbMessage.Text += "试卷包所属专业不符，无法解析！\r\n";
                    tbMessage.Text += "导入试卷...失败\r\n";
                    return;
                }
                // testCode is empty for an entry named "12_", since IsPlainFolderName accepts an
                // empty string; that case is reported as a missing test code.
                if (testCode != "")
                {
                    // Both branches extract the whole archive into the same test folder before
                    // reading entryName + ".t" from it; updating also needs the user's OK.
                    if (new sqlite_learn_test("spt_").Exists(testCode))
                    {
                        if (MessageBox.Show("试卷已存在，是否更新？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                        {
                            newpath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + testCode + "\\";
                            if (ZipHelper.UnZip(txtPath.Text, newpath, "ZIP_PASSWORD_PLACEHOLDER"))
                            {
                                tbMessage.Text += "解析试卷包...成功\r\n";
                            }
                            else
                            {
                                tbMessage.Text += "解析试卷包...失败\r\n";
                                return;
                            }
                            var test = JsonHelper.JSONToObject<learn_test_full>(FileHelper.GetTxtFile(newpath + entryName + ".t"));
                            // The stored id replaces the package's id so Update targets the
                            // existing row with this test code.
                            test.id = new sqlite_learn_test("spt_").GetModel(testCode).id;
                            if (new sqlite_learn_test("spt_").Update(test))
                            {
                                tbMessage.Text += "更新试卷...成功\r\n";
                            }
                            else
                            {
                                tbMessage.Text += "更新试卷...失败\r\n";
                                return;
                            }
                        }
                        else
                        {
                            tbMessage.Text += "更新试卷...取消\r\n";
                            return;
                        }
                    }
                    else
                    {
                        newpath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + testCode + "\\";
                        if (ZipHelper.UnZip(txtPath.Text, newpath, "ZIP_PASSWORD_PLACEHOLDER"))
                        {
                            tbMessage.Text += "解析试卷包...成功\r\n";
                        }
                        else
                        {
                            tbMessage.Text += "解析试卷包...失败\r\n";
                            return;
                        }
                        var sourcetest = JsonHelper.JSONToObject<learn_test_full>(FileHelper.GetTxtFile(newpath + entryName + ".t"));
                        // The package's id is cleared to 0 before Add; a result greater than zero
                        // counts as success.
                        sourcetest.id = 0;
                        if (new sqlite_learn_test("spt_").Add(sourcetest) > 0)
                        {
                            tbMessage.Text += "导入试卷...成功\r\n";
                        }
                        else
                        {
                            tbMessage.Text += "导入试卷...失败\r\n";
                            // A failed add removes the extracted folder recursively; the update
                            // branch keeps its files.
                            Directory.Delete(newpath, true);
                            return;
                        }
                    }
                }
                else
                {
                    tbMessage.Text += "读取试卷号...失败\r\n";
                    tbMessage.Text += "导入试卷失败\r\n";
                }
            }
            catch (Exception ex)
            {
                // Any exception from opening, extracting, parsing or saving ends the import with
                // its message and a failure line.
                MessageBox.Show(ex.Message, "错误提示");
                tbMessage.Text += "导入试卷失败\r\n";
            }
        }
        /// <summary>
        /// True for "T001", false for ".", "..", "a\b" or "a:b"; an empty name returns true.
        /// </summary>
        private static bool IsPlainFolderName(string name)
        {
            return name != "." && name != ".."
                && name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
        }
    }
}
