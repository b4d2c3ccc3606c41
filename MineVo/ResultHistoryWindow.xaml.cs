/*
 * Lists one user's results for one test in a grid, newest first. Loading runs on a
 * BackgroundWorker: DoWork fills the shared dt field and the completion handler binds dt to the
 * grid. The same three handlers are wired again after a delete to reload. Each row carries its
 * result number, which is used to open a ResultWindow or to delete the record along with its
 * attachment folder.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.UI;
using MineVo.BLL;
using MineVo.SModel;
using MineVo.DBUtility;
using Microsoft.Win32;

namespace MineVo
{
    /// <summary>
    /// ResultHistoryWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ResultHistoryWindow : Window
    {
        private int user_id = 0;
        private string test_no = string.Empty;
        /// <summary>
        /// Replaced on each load by DoWork and read by Worker_Completed, so the grid shows the
        /// table from the latest completed load.
        /// </summary>
        private DataTable dt = new DataTable();

        public ResultHistoryWindow(int user_id, string test_no, string test_title)
        {
            InitializeComponent();
            this.Title += " - 来自试卷：" + test_title;
            this.user_id = user_id;
            this.test_no = test_no;
            BackgroundWorker myWorker = new BackgroundWorker();
            myWorker.WorkerReportsProgress = true;
            myWorker.WorkerSupportsCancellation = true;
            myWorker.DoWork += new DoWorkEventHandler(Worker_DoWork);
            myWorker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
            myWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_Completed);
            myWorker.RunWorkerAsync();
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            MineVo.BLL.learn_test_result resultBLL = new MineVo.BLL.learn_test_result("spt_");
            // Backslashes and single quotes are doubled before test_no goes inside the quoted
            // filter, e.g. O'Neil becomes O''Neil; null becomes an empty string.
            string safeTestNo = (test_no ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''");
            // The filter matches both test_no and user_id, and rows come back ordered by
            // update_time, newest first.
            dt = resultBLL.GetList(0, "test_no='" + safeTestNo + "' and user_id=" + user_id.ToString(), "update_time desc").Tables[0];

            // The guard keeps a result that already carries str_add_time from making Add throw on
            // a duplicate column name.
            if (!dt.Columns.Contains("str_add_time"))
            {
                dt.Columns.Add(new DataColumn("str_add_time", typeof(string)));
            }
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                dt.Rows[r]["str_add_time"] = string.Format("{0:yyyyMMdd}", dt.Rows[r]["add_time"].ToString());
            }
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void Worker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // Binding is queued on the window's dispatcher, so it runs on the UI thread that owns
            // the grid.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataGrid_ResultList.ItemsSource = dt.DefaultView;
                DataGrid_ResultList.GridLinesVisibility = DataGridGridLinesVisibility.All;
            }));
        }

        private void btnShowResultDetails_Click(object sender, RoutedEventArgs e)
        {
            string result_no = string.Empty;
            // The record is taken from the clicked row's DataContext, not from the button's Tag;
            // without one result_no stays empty and GetModel gets an empty key.
            DataRowView drv = ((FrameworkElement)sender).DataContext as DataRowView;
            if (drv != null)
            {
                result_no = drv.Row["result_no"].ToString();
            }
            int user_id = int.Parse(((System.Windows.Controls.Button)sender).Tag.ToString());

            MineVo.BLL.learn_test_result resultBLL = new MineVo.BLL.learn_test_result("spt_");
            SymeTec.Model.learn_test_result model = resultBLL.GetModel(result_no);
            if (model != null)
            {
                ResultWindow wnd = new ResultWindow(model);
                // The result window becomes the application's main window and stays on top;
                // ShowDialog blocks until it closes.
                System.Windows.Application.Current.MainWindow = wnd;
                wnd.Topmost = true;
                wnd.ShowDialog();
            }
        }

        private void btnDeleteResultDetails_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show("确定要删除吗?，删除后不可恢复", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                string result_no = string.Empty;
                DataRowView drv = ((FrameworkElement)sender).DataContext as DataRowView;
                if (drv != null)
                {
                    result_no = drv.Row["result_no"].ToString();
                }
                MineVo.BLL.learn_test_result resultBLL = new MineVo.BLL.learn_test_result("spt_");
                // The attachment folder is removed only after the database delete succeeds. Its
                // path is built from the user's full path, the current major's call index and the
                // result number.
                if (resultBLL.Delete(result_no))
                {
                    ///删除附件
                    FileHelper.DelDir(LoginUser.user_fullpath + "\\" + LoginUser.cur_major_callindex + "\\" + result_no + "\\");

                    // A new worker reruns the same load so the deleted row disappears from the
                    // grid.
                    BackgroundWorker myWorker = new BackgroundWorker();
                    myWorker.WorkerReportsProgress = true;
                    myWorker.WorkerSupportsCancellation = true;
                    myWorker.DoWork += new DoWorkEventHandler(Worker_DoWork);
                    myWorker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
                    myWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_Completed);
                    myWorker.RunWorkerAsync();
                }
            }
        }
    }
}
