/*
 * Monitors every student allowed to sit one task's test and refreshes a status grid every five
 * seconds. DataBind reads all results for the task and test, the task's allowed class list and the
 * users in those classes. It builds one row per user from that user's latest result, then sorts
 * the rows by status and score into dtResultStatusNew. The grid shows that table and the export
 * button writes it to an .xlsx file. Row buttons use the user id tag to open the latest result or
 * the full history.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using SymeTec.Common;
using SymeTec.API.Office;
using SymeTec.Model;
using MineVo.UI;
using MineVo.BLL;
using MineVo.SModel;
using MineVo.DBUtility;

namespace MineVo
{
    /// <summary>
    /// ResultStatusWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ResultStatusWindow : Window
    {
        private int task_id = 0;
        private string test_no = string.Empty;
        private string test_title = string.Empty;
        /// <summary>
        /// Holds the last sorted table built by DataBind; export writes whatever it held at the
        /// last refresh.
        /// </summary>
        private DataTable dtResultStatusNew = new DataTable();

        public ResultStatusWindow(int task_id,string test_no, string test_title)
        {
            InitializeComponent();
            this.Title = "状态监控 - 来自试卷：" + test_title;
            this.test_title = test_title;
            this.task_id = task_id;
            this.test_no = test_no;
            DataBind();

            //第1步：创建Dispatcher计时器对象
            System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            //第2步：注册Tick事件
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            //第3步：设置间隔时间，这个时间间隔是程序每次触发时间的间隔
            dispatcherTimer.Interval = new TimeSpan(50000000);
            //第4步：启动计时器
            dispatcherTimer.Start();
            // Without this the timer keeps firing DataBind after the window is gone.
            this.Closed += (s, args) => dispatcherTimer.Stop();
        }

        /// <summary>
        /// DispatcherTimer raises Tick on the UI thread, so DataBind can set the grid directly.
        /// </summary>
        protected void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            DataBind();
        }

        private void DataBind()
        {
            MineVo.BLL.learn_test_result resultBLL = new MineVo.BLL.learn_test_result("spt_");
            string safeTestNo = (test_no ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''");
            // The whole result set for the task and test is fetched once per refresh and filtered
            // per user in memory below.
            DataTable dtResultTemp = resultBLL.GetList("task_id=" + task_id.ToString() + " and test_no='" + safeTestNo + "'").Tables[0];

            DataTable dtResultStatus = new DataTable();
            dtResultStatus.Columns.Add("user_id",typeof(int));
            dtResultStatus.Columns.Add("candidate_no", typeof(string));
            dtResultStatus.Columns.Add("name", typeof(string));
            dtResultStatus.Columns.Add("score_total", typeof(float));
            dtResultStatus.Columns.Add("status", typeof(int));
            dtResultStatus.Columns.Add("status_content", typeof(string));
            dtResultStatus.Columns.Add("add_time", typeof(string));
            dtResultStatus.Columns.Add("update_time", typeof(string));
            dtResultStatus.Columns.Add("duration", typeof(string));
            dtResultStatus.Columns.Add("show", typeof(string));

            MineVo.BLL.learn_task taskBLL = new MineVo.BLL.learn_task("spt_");
            SymeTec.Model.learn_task taskModel = taskBLL.GetModel(task_id);
            // If the task is not found, no rows are built and an empty table is bound.
            if (taskModel != null)
            {
                string strwhere = string.Empty;
                string cdown_class = SymeTec.Common.Utils.DelFLComma(taskModel.allow_class_list);
                if (cdown_class != "")
                {
                    strwhere = "class_id in(" + cdown_class + ")";
                }
                else
                {
                    // An empty allowed class list returns before binding, so the grid keeps the
                    // rows from the previous refresh.
                    return;
                }

                MineVo.BLL.learn_users userBLL = new MineVo.BLL.learn_users("spt_");
                DataTable dtUserList = userBLL.GetList(0, strwhere, "id").Tables[0];
                DataRow[] drUserList = dtUserList.Select();
                for (int i = 0; i < drUserList.Length; i++)
                {
                    DataRow dr = dtResultStatus.NewRow();
                    dr["user_id"] = int.Parse(drUserList[i]["id"].ToString());
                    dr["candidate_no"] = drUserList[i]["candidate_no"].ToString();
                    dr["name"] = drUserList[i]["name"].ToString();
                    // Rows are ordered by newest update first, so index 0 is the user's latest
                    // attempt.
                    DataRow[] drUserResult = dtResultTemp.Select("user_id=" + drUserList[i]["id"].ToString(), "update_time desc");
                    if (drUserResult.Length > 0)
                    {
                        dr["score_total"] = float.Parse( drUserResult[0]["score_total"].ToString());
                        dr["status"] = int.Parse(drUserResult[0]["status"].ToString());
                        // Status 0, 1 and 2 map to waiting, in exam and submitted. Only a
                        // submitted result gets an update time, and any other status leaves the
                        // status text empty.
                        switch (int.Parse(drUserResult[0]["status"].ToString()))
                        {
                            case 0:
                                dr["status_content"] = "待考";
                                break;
                            case 1:
                                dr["status_content"] = "考试中";
                                break;
                            case 2:
                                dr["status_content"] = "已交卷";
                                // DateTime.Parse yields an unspecified kind, which ToLocalTime
                                // treats as UTC and shifts to local time.
                                dr["update_time"] = DateTime.Parse(drUserResult[0]["update_time"].ToString()).ToLocalTime().ToString();
                                break;
                        }
                        dr["add_time"] = DateTime.Parse(drUserResult[0]["add_time"].ToString()).ToLocalTime().ToString();

                        int time_limit = int.Parse(drUserResult[0]["time_limit"].ToString());
                        // The span works out to time_limit seconds less the moment between the two
                        // clock reads, e.g. 5400 shows 01:30:00 or 01:29:59. Only the Hours part
                        // is used, so days are dropped from a limit of a day or more.
                        DateTime submitTime = DateTime.Now.ToLocalTime().AddSeconds(time_limit);
                        var remainSpan = submitTime.Subtract(DateTime.Now);
                        dr["duration"] = string.Format("{0:d2}",remainSpan.Hours) + ":" + string.Format("{0:d2}", remainSpan.Minutes) + ":" + string.Format("{0:d2}", remainSpan.Seconds);
                        // The show column holds a visibility name as text: Visible for users with
                        // a result, Collapsed for those without.
                        dr["show"] = "Visible";
                    }
                    else
                    {
                        // A user with no result appears as waiting, with score 0 and no status
                        // value.
                        dr["score_total"] = 0;
                        dr["status_content"] = "待考";
                        dr["show"] = "Collapsed";
                    }
                    dtResultStatus.Rows.Add(dr);
                }
            }
            // Clone copies only the columns; rows are then imported in sorted order, e.g. status 2
            // before 1 before 0, with ties broken by higher score.
            dtResultStatusNew = dtResultStatus.Clone();
            foreach (DataRow dr in dtResultStatus.Select("", "status desc,score_total desc"))
            {
                dtResultStatusNew.ImportRow(dr);
            }
            this.DataGrid_TaskList.ItemsSource = dtResultStatusNew.DefaultView;
            this.DataGrid_TaskList.GridLinesVisibility = DataGridGridLinesVisibility.All;
        }

        private void DataGrid_TaskList_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void btnShowTestResult_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag holds the user id; int.Parse throws if it is not numeric.
            int user_id = int.Parse(((Button)sender).Tag.ToString());
            MineVo.BLL.learn_test_result resultBLL = new MineVo.BLL.learn_test_result("spt_");
            SymeTec.Model.learn_test_result resultModel = resultBLL.GetModel(task_id, test_no, user_id);
            if (resultModel != null)
            {
                ResultWindow wnd = new ResultWindow(resultModel);
                System.Windows.Application.Current.MainWindow = wnd;
                wnd.ShowDialog();
            }
        }

        private void btnShowTestResultHistory_Click(object sender, RoutedEventArgs e)
        {
            int user_id = int.Parse(((Button)sender).Tag.ToString());
            ResultHistoryWindow wnd = new ResultHistoryWindow(user_id, test_no, test_title);
            System.Windows.Application.Current.MainWindow = wnd;
            wnd.ShowDialog();
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                dlg.Title = "";
                // The suggested file name is a random code from Utils.GetRamCode plus .xlsx.
                dlg.FileName = SymeTec.Common.Utils.GetRamCode() + ".xlsx";
                dlg.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                dlg.Filter = "Excel文档| *.xlsx";
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = dlg.FileName;
                    if (fileName == "")
                    {
                        return;
                    }
                    // The sheet is named after the test number.
                    dtResultStatusNew.TableName = test_no;
                    SpireXlsHelper.ExportDTtoExcel(dtResultStatusNew, "", fileName);
                };

            }
            catch (Exception ex)
            {
                // Any failure in the dialog or the export is shown in a message box rather than
                // propagating.
                XMessageBox.Show(ex.Message, "提示");
            }
        }


    }
}
