/*
 * Lists the tests of one learning task and opens the chosen one in MainWindow. The constructor
 * sizes the window and starts a BackgroundWorker whose DoWork loads the task, stores it in
 * LoginUser.cur_task, copies its number, title and category into fields, and fetches the test
 * table, marking each row from the user's recorded result. Worker_Completed then sets the title
 * and binds that table to the grid. Entering a test by button or double-click asks for
 * confirmation, then resumes an unfinished result, starts a new attempt, or refuses to repeat a
 * submitted 考试. The fields filled in DoWork are read later by the completion and click handlers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using MineVo.UI;
using SymeTec.Model;

namespace MineVo
{
    public partial class ClientSelectTestWindow : Window
    {
        private int totalCount; //总记录数
        /// <summary>
        /// Set once by the constructor; it is used to load the task, to filter result lookups, and
        /// as the task id bound into new attempts.
        /// </summary>
        private int task_id = 0;
        private int page = 1;//页数
        private string task_no = string.Empty;
        private string task_title = string.Empty;
        /// <summary>
        /// Holds the grid's rows; DoWork replaces it with the GetTestList result and extends it,
        /// and DataBind shows its DefaultView.
        /// </summary>
        private DataTable dt = new DataTable();
        private List<learn_test_full> list = new List<learn_test_full>();
        /// <summary>
        /// Task category copied in DoWork. It is compared with LearnTaskCategoryEnum.考试 to refuse
        /// repeating a submitted test, and passed back to ClientSelectTaskWindow on return; it
        /// stays 0 until the load succeeds.
        /// </summary>
        private int category_id = 0;
        private int is_show = 0;

        public ClientSelectTestWindow(int task_id)
        {
            InitializeComponent();
            this.task_id = task_id;
            System.Windows.Rect rect = System.Windows.SystemParameters.WorkArea; //获取工作区大小
            this.Left = 0;
            this.Top = 0;
            this.Width = rect.Width;
            this.Height = rect.Height;

            // The task and test queries run off the UI thread, so the window can appear before the
            // data arrives.
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_Completed);
            // Started last, after task_id has been assigned, because DoWork reads it.
            worker.RunWorkerAsync();
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            MineVo.BLL.learn_task ltBll = new MineVo.BLL.learn_task("spt_");
            SymeTec.Model.learn_task task = ltBll.GetModel(task_id);
            // When GetModel returns null, dt stays the empty table and the fields keep their
            // defaults, so the grid shows no rows and the title ends with an empty name.
            if (task != null)
            {
                LoginUser.cur_task = task;
                this.task_no = task.task_no;
                this.task_title = task.title;
                this.category_id = task.category_id;
                this.is_show = task.is_show;
                this.dt = new MineVo.BLL.learn_test("spt_").GetTestList(task.no_list);
                //添加列
                if (!dt.Columns.Contains("exBtnStatus"))
                {
                    // The column is added only when GetTestList does not already supply it; new
                    // cells start as DBNull until set below.
                    dt.Columns.Add("exBtnStatus", typeof(System.String));
                }

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    // One GetStatus query runs per row, filtered by this task, the row's escaped
                    // test number and the current user; a flag of zero or less is treated as no
                    // recorded result.
                    int flag = new MineVo.BLL.learn_test_result("spt_").GetStatus("task_id=" + task_id + " and test_no='" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(dr["test_no"].ToString()) + "' and user_id=" + LoginUser.stuModel.id);
                    // is_repeat mapping: no result gives 1, and a result in a non-考试 task also
                    // gives 1. In a 考试 task, flag 1 gives 2 and flag 2 or higher gives 0.
                    if (flag > 0)
                    {
                        if (task.category_id == (int)SymeTec.Common.XNetEnums.LearnTaskCategoryEnum.考试)
                        {
                            if (flag < 2)
                            {
                                dr["is_repeat"] = 2;
                            }
                            else
                            {
                                dr["is_repeat"] = 0;
                            }
                        }
                        else
                        {
                            dr["is_repeat"] = 1;
                        }
                    }
                    else
                    {
                        dr["is_repeat"] = 1;
                    }
                    //显示重答（操作按钮）
                    if(LoginUser.sysUseIdentity==SymeTec.Common.XNetEnums.LearnUserIdentityEnum.练习生)
                    {
                        dr["exBtnStatus"] = "Collapsed";
                    }
                }
            }
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void Worker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // Title and binding go through the window's Dispatcher so the controls are touched on
            // the UI thread; by this point DoWork has finished writing task_title and dt.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Title= "任务清单 - 任务名称："+ task_title;
                DataBind(this.DataGrid_TaskList, this.dt);
            }));
        }

        /// <summary>
        /// Expects a DataGrid as sender and binds the table's DefaultView, so the grid rows follow
        /// the DataTable.
        /// </summary>
        private void DataBind(object sender, DataTable dt)
        {
            ((sender as System.Windows.Controls.DataGrid)).ItemsSource = dt.DefaultView;
            ((sender as System.Windows.Controls.DataGrid)).GridLinesVisibility = DataGridGridLinesVisibility.All;
        }

        /// <summary>
        /// 翻页
        /// </summary>
        private void PageChanging_Click(object sender, PageChangingEventArgs e)
        {
        }

        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            // For a 考试 task, AntiCheating.MonitorProcesses(false) must return true before anything
            // else happens; other categories skip the check.
            if (LoginUser.cur_task != null && LoginUser.cur_task.category_id == (int)SymeTec.Common.XNetEnums.LearnTaskCategoryEnum.考试 && !AntiCheating.MonitorProcesses(false))
            {
                return;
            }
            // With no row selected the click does nothing.
            DataRowView drv = this.DataGrid_TaskList.SelectedItem as System.Data.DataRowView;
            if (drv != null)
            {
                int id = Convert.ToInt32(drv.Row["id"]);
                    string test_no = drv.Row["test_no"].ToString();
                    string test_title = drv["title"].ToString();
                    // Only OK proceeds; Cancel leaves the list open.
                    if (XMessageBox.Show("确认要进入如下试卷吗?" + "\r\n" + "\r\n试卷编号：" + test_no + "\r\n试卷名称：" + test_title, "询问", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        learn_test_full model = new learn_test_full();
                        MineVo.BLL.learn_test_result bll = new MineVo.BLL.learn_test_result("spt_");
                        // The result record is looked up by task, test number and current user,
                        // and its status chooses the branch below.
                        SymeTec.Model.learn_test_result result_model = bll.GetModel(task_id,test_no,LoginUser.stuModel.id);
                        if(result_model!=null)
                        {
                            // Status 1 resumes: the test is reloaded by number, its answer JSON is
                            // replaced with the saved result's, the result's number becomes the
                            // workpath, and the result id is handed to MainWindow.
                            if (result_model.status == 1)
                            {
                                MineVo.BLL.learn_test testBll = new MineVo.BLL.learn_test("spt_");
                                model = testBll.GetModel(result_model.test_no);
                                if (model != null)
                                {
                                    LoginUser.user_workpath = result_model.result_no;
                                    model.danxuan_json = result_model.result_danxuan;
                                    model.duoxuan_json = result_model.result_duoxuan;
                                    model.panduan_json = result_model.result_panduan;
                                    model.jiexi_json = result_model.result_jiexi;
                                    // The TimeSpan round trip keeps the value in seconds (1800
                                    // stays 1800); the result's time_limit overrides the test's
                                    // own.
                                    TimeSpan span = TimeSpan.FromSeconds(result_model.time_limit);
                                    model.time_limit = Convert.ToInt32(span.TotalSeconds);
                                    MainWindow mainWindow = new MainWindow();
                                    mainWindow.Bind(model, result_model.task_id, result_model.task_no, result_model.task_title);
                                    mainWindow.result_id = result_model.id;
                                    // The new window becomes Application.Current.MainWindow before
                                    // this one closes, so the application's main-window reference
                                    // never points at a closed list.
                                    Application.Current.MainWindow = mainWindow;
                                    mainWindow.ShowEx();
                                    this.Close();
                                }
                            }
                            else if(result_model.status==2)
                            {
                                // Status 2 is refused only for a 考试 task; otherwise a new attempt
                                // starts. Any status other than 1 or 2 matches neither branch, so
                                // nothing opens after confirmation.
                                if (this.category_id == (int)SymeTec.Common.XNetEnums.LearnTaskCategoryEnum.考试)
                                {
                                    XMessageBox.Show("考试已交卷，不允许重复考试！", "提示");
                                    return;
                                }

                                // A new attempt gets a fresh workpath made from "R" and
                                // GetDateNumber(17). If EnterLanTest returns null, no window opens
                                // and this list stays.
                                LoginUser.user_workpath = "R" + SymeTec.Common.Utils.GetDateNumber(17);
                                model = DataLoadHelper.EnterLanTest(0, 0, test_no, true);
                                if (model != null)
                                {
                                    MainWindow mainWindow = new MainWindow();
                                    mainWindow.Bind(model, task_id, task_no, task_title);
                                    Application.Current.MainWindow = mainWindow;
                                    mainWindow.ShowEx();
                                    this.Close();

                                }
                            }
                        }
                        else
                        {
                            // With no result record yet, the test starts as a new attempt, the
                            // same as a resubmittable status 2.
                            LoginUser.user_workpath = "R" + SymeTec.Common.Utils.GetDateNumber(17);
                            model = DataLoadHelper.EnterLanTest(0, 0, test_no, true);
                            if (model != null)
                            {
                                MainWindow mainWindow = new MainWindow();
                                mainWindow.Bind(model, task_id, task_no, task_title);
                                Application.Current.MainWindow = mainWindow;
                                mainWindow.ShowEx();
                                this.Close();

                            }
                        }

                    }
            }
        }

        /// <summary>
        /// Repeats btnEnter_Click step for step, so any change to the entry rules has to be made in
        /// both handlers.
        /// </summary>
        private void DataGrid_TestList_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (LoginUser.cur_task != null && LoginUser.cur_task.category_id == (int)SymeTec.Common.XNetEnums.LearnTaskCategoryEnum.考试 && !AntiCheating.MonitorProcesses(false))
            {
                return;
            }

            DataRowView drv = this.DataGrid_TaskList.SelectedItem as System.Data.DataRowView;
            if (drv != null)
            {
                int id = Convert.ToInt32(drv.Row["id"]);
                    string test_no = drv.Row["test_no"].ToString();
                    string test_title = drv["title"].ToString();
                    if (XMessageBox.Show("确认要进入如下试卷吗?" + "\r\n" + "\r\n试卷编号：" + test_no + "\r\n试卷名称：" + test_title, "询问", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        learn_test_full model = new learn_test_full();
                        MineVo.BLL.learn_test_result bll = new MineVo.BLL.learn_test_result("spt_");
                        // The same lookup by task, test number and user decides between resuming,
                        // refusing and starting again.
                        SymeTec.Model.learn_test_result result_model = bll.GetModel(task_id,test_no,LoginUser.stuModel.id);
                        if (result_model != null)
                        {
                            if (result_model.status == 1)
                            {
                                MineVo.BLL.learn_test testBll = new MineVo.BLL.learn_test("spt_");
                                model = testBll.GetModel(result_model.test_no);
                                if (model != null)
                                {
                                    LoginUser.user_workpath = result_model.result_no;
                                    model.danxuan_json = result_model.result_danxuan;
                                    model.duoxuan_json = result_model.result_duoxuan;
                                    model.panduan_json = result_model.result_panduan;
                                    model.jiexi_json = result_model.result_jiexi;
                                    TimeSpan span = TimeSpan.FromSeconds(result_model.time_limit);
                                    model.time_limit = Convert.ToInt32(span.TotalSeconds);
                                    MainWindow mainWindow = new MainWindow();
                                    mainWindow.Bind(model, result_model.task_id, result_model.task_no, result_model.task_title);
                                    mainWindow.result_id = result_model.id;
                                    Application.Current.MainWindow = mainWindow;
                                    mainWindow.ShowEx();
                                    this.Close();
                                }
                            }
                            else if (result_model.status == 2)
                            {
                                // Uses the category stored by DoWork, whereas the guard at the top
                                // reads LoginUser.cur_task; after a successful load both come from
                                // the same task.
                                if (this.category_id == (int)SymeTec.Common.XNetEnums.LearnTaskCategoryEnum.考试)
                                {
                                    XMessageBox.Show("考试已交卷，不允许重复考试！", "提示");
                                    return;
                                }
                                LoginUser.user_workpath = "R" + SymeTec.Common.Utils.GetDateNumber(17);
                                model = DataLoadHelper.EnterLanTest(0, 0, test_no, true);
                                if (model != null)
                                {
                                    MainWindow mainWindow = new MainWindow();
                                    mainWindow.Bind(model, task_id, task_no, task_title);
                                    Application.Current.MainWindow = mainWindow;
                                    mainWindow.ShowEx();
                                    this.Close();

                                }
                            }
                        }
                        else
                        {
                            LoginUser.user_workpath = "R" + SymeTec.Common.Utils.GetDateNumber(17);
                            model = DataLoadHelper.EnterLanTest(0, 0, test_no, true);
                            if (model != null)
                            {
                                MainWindow mainWindow = new MainWindow();
                                mainWindow.Bind(model, task_id, task_no, task_title);
                                Application.Current.MainWindow = mainWindow;
                                mainWindow.ShowEx();
                                this.Close();

                            }
                        }

                    }
            }

        }
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Reopens the task list for the loaded task's category; if loading has not finished or
            // the task was not found, category_id is still 0.
            ClientSelectTaskWindow wnd = new ClientSelectTaskWindow(category_id);
            wnd.Show();
            this.Close();
        }

        private void btnLogout_Click(object sender, RoutedEventArgs e)
        {
            // Closes only this window; LoginUser state is left as it is here.
            this.Close();
        }

    }
}
