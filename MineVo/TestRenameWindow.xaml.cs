/*
 * Lets the user rename a test. The constructor loads the record for test_no from MySQL or SQLite,
 * as LoginUser.sysDataSource selects, and shows its title. btnSave_Click writes the trimmed title
 * back through the same store, and closes the window only when the update succeeds or no store
 * matches.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SymeTec.Common;
using MineVo.BLL;
namespace MineVo
{
    /// <summary>
    /// TestRenameWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TestRenameWindow : Window
    {
        string test_no = string.Empty;
        /// <summary>
        /// Starts as an empty record. When sysDataSource is neither MySQL nor SQLite, it stays
        /// empty: the title box shows nothing and Save closes without updating anything.
        /// </summary>
        SymeTec.Model.learn_test_full model = new SymeTec.Model.learn_test_full();
        public TestRenameWindow(string test_no)
        {
            InitializeComponent();
            this.test_no = test_no;

            if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.MySQL)
            {
                model = new learn_test("spt_").GetModel(test_no);
            }
            else if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.SQLite)
            {
                model = new sqlite_learn_test("spt_").GetModel(test_no);
            }

            // GetModel may return null; the null is kept in model, so Save then reports that the
            // rename failed.
            if (model != null)
            {
                tbTitle.Text = model.title;
            }
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (model == null)
            {
                MessageBox.Show("重命名失败！");
                return;
            }
            // Trim strips leading and trailing whitespace, so "  Test 1 " is saved as "Test 1". An
            // empty title is not rejected.
            model.title = tbTitle.Text.Trim();
            if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.MySQL)
            {
                learn_test bll = new learn_test("spt_");
                if (!bll.Update(model))
                {
                    MessageBox.Show("重命名失败！");
                    return;
                }
            }
            else if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.SQLite)
            {
                sqlite_learn_test bll = new sqlite_learn_test("spt_");
                if (!bll.Update(model))
                {
                    MessageBox.Show("重命名失败！");
                    return;
                }
            }

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
