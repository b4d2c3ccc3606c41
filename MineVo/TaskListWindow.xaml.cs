/*
 * Lists the test papers of one task for the logged-in user and lets them open a paper, its result
 * status or its answer history. The constructor starts a BackgroundWorker whose Worker_DoWork
 * loads the task and its tests and marks each row. The constructor then blocks in the modal
 * progress window until Worker_Completed binds the table to the grid and closes that window.
 * ChildrenWindowClosed reruns the same worker after a paper or status window closes, so the list
 * shows new results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.UI;
using MineVo.BLL;

namespace MineVo
{
    /// <summary>
    /// TaskListWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TaskListWindow : Window
    {
        /// <summary>
        /// Task details copied in Worker_DoWork and used later when a paper is opened.
        /// </summary>
        private string task_no = string.Empty;
        private string task_title = string.Empty;
        private int task_id;
        private int category_id;
        private int is_show;

        private DataTable dt = new DataTable();
        private List<learn_test_full> list = new List<learn_test_full>();
        /// <summary>
        /// Progress window shown modally by the constructor and closed when loading finishes.
        /// </summary>
        private ProgressbarWindow proWin = new ProgressbarWindow();

        public TaskListWindow(Window owner, int task_id)
        {
            InitializeComponent();

            this.Owner = owner;
            this.task_id = task_id;

            //显示数据
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += Worker_DoWork;
            worker.ProgressChanged += Worker_ProgressChanged;
            worker.RunWorkerCompleted += Worker_Completed;
            // The worker starts before ShowDialog, so the load runs while the modal progress
            // window holds the constructor.
            worker.RunWorkerAsync();

            this.proWin.max = 100;
            this.proWin.ShowDialog();
        }

        /// <summary>
        /// Runs on a worker thread and touches no controls; it only fills fields, dt and
        /// LoginUser.cur_task for Worker_Completed to display.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            //GetTaskInfo
            SymeTec.Model.learn_task taskModel = new MineVo.BLL.learn_task("spt_").GetModel(this.task_id);
            // If the task is not found, nothing is loaded and dt keeps its previous contents.
            if (taskModel != null)
            {
                LoginUser.cur_task = taskModel;
                this.task_no = taskModel.task_no;
                this.task_title = taskModel.title;
                this.category_id = taskModel.category_id;
                this.is_show = taskModel.is_show;

                this.dt = new MineVo.BLL.learn_test("spt_").GetTestList(taskModel.no_list);
                // Adds the column for button visibility once, only if the returned table lacks it.
                if (!this.dt.Columns.Contains("exBtnStatus"))
                {
                    this.dt.Columns.Add("exBtnStatus", typeof(string));
                }

                //答题结果状况识别
                for (int i = 0; i < this.dt.Rows.Count; i++)
                {
                    DataRow dr = this.dt.Rows[i];
                    // Single quotes in test_no are doubled before the value is placed in the
                    // filter text.
                    int resultStatus = new MineVo.BLL.learn_test_result("spt_").GetStatus("task_id=" + this.task_id.ToString() + " and test_no='" + dr["test_no"].ToString().Replace("'", "''") + "' and user_id=" + LoginUser.stuModel.id.ToString());
                    // For an exam task, result status 2 or more gives is_repeat 0 and status 1
                    // gives 2. Any other category, or no result (status 0 or less), gives 1.
                    if (resultStatus > 0)
                    {
                        if (taskModel.category_id == (int)XNetEnums.LearnTaskCategoryEnum.考试)
                        {
                            if (resultStatus >= 2)
                            {
                                dr["is_repeat"] = 0;
                            }
                            else
                            {
                                dr["is_repeat"] = 2;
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

                    //隐藏练习题扩展按钮
                    if (LoginUser.sysUseIdentity == SymeTec.Common.XNetEnums.LearnUserIdentityEnum.Student)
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
            // Binding is queued on the window's dispatcher, and the progress window is closed
            // right after, which lets the constructor's ShowDialog return.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Title = "任务内容清单 - " + "来自任务：" + this.task_title;

                this.DataBind(this.DataGrid_TaskList, dt);

            }), new object[] { });

            proWin.Close();
        }

        private void DataBind(object sender, DataTable dt)
        {
            ((DataGrid)sender).ItemsSource = dt.DefaultView;
            ((DataGrid)sender).GridLinesVisibility = DataGridGridLinesVisibility.All;
        }

        //页面控制按钮//
        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            // Sets a new work path name each time a paper is entered.
            LoginUser.user_workpath = "R" + Utils.GetDateNumber(17);

            learn_test_full testModel = new learn_test_full();
            string testNo = ((Button)sender).Tag.ToString();

            // Only LAN users load the paper through DataLoadHelper.EnterLanTest. For other user
            // types the empty model created above is passed on as it is, so the missing-paper
            // message appears only when EnterLanTest returns null.
            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.Lan)
            {
                testModel = DataLoadHelper.EnterLanTest(this.category_id, this.task_id, testNo, true);
                if (testModel != null)
                {
                    testModel.is_show = this.is_show;
                }
            }

            if (testModel != null)
            {
                MainWindow window = new MainWindow();
                window.Bind(testModel, this.task_id, this.task_no, this.task_title);
                Application.Current.MainWindow = window;
                // Closing the paper window reloads the list, so answer states are updated.
                window.Closed += new EventHandler(ChildrenWindowClosed);
                window.ShowEx();
            }
            else
            {
                XMessageBox.Show("试卷不存在！");
            }
        }

        private void ChildrenWindowClosed(object sender, EventArgs e)
        {
            //重新显示数据
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += Worker_DoWork;
            worker.ProgressChanged += Worker_ProgressChanged;
            worker.RunWorkerCompleted += Worker_Completed;
            worker.RunWorkerAsync();
        }

        //结果状态
        private void btnResultStatus_Click(object sender, RoutedEventArgs e)
        {
            //当前行
            string testTitle = string.Empty;
            // The title comes from the grid's selected row and is empty if no row is selected; the
            // paper number comes from the clicked button's Tag.
            DataRowView drv = (DataRowView)this.DataGrid_TaskList.SelectedItem;
            if (drv != null)
            {
                testTitle = drv.Row["title"].ToString();
            }

            string testNo = ((Button)sender).Tag.ToString();

            ResultStatusWindow window = new ResultStatusWindow(this.task_id, testNo, testTitle);
            Application.Current.MainWindow = window;
            window.Closed += new EventHandler(ChildrenWindowClosed);
            window.ShowDialog();
        }

        //答题历史
        private void btnResultHistory_Click(object sender, RoutedEventArgs e)
        {
            //当前行
            string testTitle = string.Empty;
            DataRowView drv = (DataRowView)this.DataGrid_TaskList.SelectedItem;
            if (drv != null)
            {
                testTitle = drv.Row["title"].ToString();
            }

            string testNo = ((Button)sender).Tag.ToString();
            // History is looked up by the logged-in student's id; closing this window does not
            // reload the list.
            ResultHistoryWindow window = new ResultHistoryWindow(LoginUser.stuModel.id, testNo, testTitle);
            Application.Current.MainWindow = window;
            window.ShowDialog();
        }
        //页面控制按钮//
    }
}
