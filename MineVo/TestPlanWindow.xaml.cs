/*
 * Lists the current user's test plans for the current major. A background worker downloads plans
 * from the server and stores the ones missing locally, then the grid is filled from the local
 * store with computed columns. Students use the spt_ store and teachers the sqlite store
 * throughout. Add and Edit open TestPlanEditWindow modally and rebind the grid when it closes;
 * Delete removes one plan by plan_no and rebinds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace MineVo
{
    public partial class TestPlanWindow : System.Windows.Window
    {
        /// <summary>
        /// Plans from the last server download; the worker fills it and it is handed to DataBind on
        /// each rebind.
        /// </summary>
        List<SymeTec.Model.learn_test_config> list;
        public TestPlanWindow()
        {
            InitializeComponent();
            System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += Worker_DoWork;
            worker.ProgressChanged += Worker_ProgressChanged;
            worker.RunWorkerCompleted += Worker_Completed;
            worker.RunWorkerAsync();
        }

        private void Worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The request carries LoginUser.modelUser.id as user_id whatever the user type.
            string str = SymeTec.Common.XNetRequest.PostUrl(LoginUser.apiurl + "/tools/learn_ajax.ashx?action=get_test_config&major_id=" + LoginUser.cur_major_id.ToString() + "&user_id=" + LoginUser.modelUser.id.ToString(), "");
            list = SymeTec.Common.JsonHelper.JSONToObject<List<SymeTec.Model.learn_test_config>>(str);

            // Merges server plans into the local store without overwriting: students check by
            // plan_no (by id and their own user id when the plan has none, as it is given a fresh
            // number when stored), teachers by id together with their own user id. Plans already
            // stored locally are left unchanged.
            if (list != null && list.Count > 0)
            {
                //本地保存开始
                if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Student)
                {
                    MineVo.BLL.learn_test_config bll = new MineVo.BLL.learn_test_config("spt_");
                    foreach (var p in list)
                    {
                        // The existence key depends on plan_no: a blank plan_no is looked up by id
                        // plus the student's id, otherwise by plan_no alone.
                        if (p.plan_no.Trim() == string.Empty ? !bll.Exists(p.id, LoginUser.stuModel.id) : !bll.Exists(p.plan_no))
                        {
                            //库中无此数据
                            if (p.plan_no.Trim() == string.Empty)
                            {
                                p.plan_no = "P" + SymeTec.Common.Utils.GetDateNumber(17);
                            }
                            // Newly stored plans start with empty done fields and are owned by the
                            // student.
                            p.danxuan_done = "";
                            p.duoxuan_done = "";
                            p.panduan_done = "";
                            p.jiexi_done = "";
                            p.is_default = 1;//重置为默认卷子，下载数据就是从此卷子开始考试，如果为0则不选中卷子
                            p.user_id = LoginUser.stuModel.id;
                            bll.Add(p);
                        }
                    }
                }
                else if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Teacher)
                {
                    MineVo.BLL.sqlite_learn_test_config bll = new MineVo.BLL.sqlite_learn_test_config();
                    foreach (var p in list)
                    {
                        //获取是否有计划自增ID信息
                        if (!bll.Exists(p.id, LoginUser.modelUser.id))
                        {
                            //库中无此数据
                            if (p.plan_no.Trim() == string.Empty||p.user_id!=LoginUser.modelUser.id)
                            {
                                p.plan_no = "P" + SymeTec.Common.Utils.GetDateNumber(17);
                                p.user_id = LoginUser.modelUser.id;
                            }
                            bll.Add(p);
                        }
                    }
                }
                //本地保存结束
            }
        }

        private void Worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {

        }
        private void Worker_Completed(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.Dispatcher.BeginInvoke((Action)delegate ()
            {
                // DataBind touches the grid, so it is queued onto the window's dispatcher.
                DataBind(DataGrid_List, list);
            });
        }

        /// <summary>
        /// The grid is filled from the local store, filtered by current major and user id, not from
        /// the list argument; sender must be a DataGrid.
        /// </summary>
        private void DataBind(object sender, List<SymeTec.Model.learn_test_config> list)
        {
            DataTable dt = null;
            if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Student)
            {
                MineVo.BLL.learn_test_config bll = new MineVo.BLL.learn_test_config("spt_");
                dt = bll.GetList("major_id=" + LoginUser.cur_major_id.ToString() + " and user_id=" + LoginUser.stuModel.id.ToString()).Tables[0];
            }
            else if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Teacher)
            {
                MineVo.BLL.sqlite_learn_test_config bll = new MineVo.BLL.sqlite_learn_test_config();
                dt = bll.GetList("major_id=" + LoginUser.cur_major_id.ToString() + " and user_id=" + LoginUser.modelUser.id.ToString()).Tables[0];
            }

            // Display-only columns are added once if absent, so repeated rebinds on the same table
            // shape stay valid.
            if (!dt.Columns.Contains("is_enabled"))
            {
                dt.Columns.Add("is_enabled", System.Type.GetType("System.String"));
            }
            if (!dt.Columns.Contains("total_score"))
            {
                dt.Columns.Add("total_score", System.Type.GetType("System.Int32"));
            }

            if (!dt.Columns.Contains("str_add_time"))
            {
                dt.Columns.Add("str_add_time", System.Type.GetType("System.String"));
            }


            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int total_score = 0;
                // total_score sums the four stored score columns, e.g. 20, 15, 10 and 30 give 75;
                // a non-numeric or empty cell makes int.Parse throw.
                total_score += int.Parse(dt.Rows[i]["danxuan_score"].ToString());
                total_score += int.Parse(dt.Rows[i]["duoxuan_score"].ToString());
                total_score += int.Parse(dt.Rows[i]["panduan_score"].ToString());
                total_score += int.Parse(dt.Rows[i]["jiexi_score"].ToString());
                // Stored seconds are shown as whole minutes, e.g. 2700 becomes "45"; an empty
                // time_limit is left as is.
                if (dt.Rows[i]["time_limit"].ToString() != "")
                {
                    int time_limit = int.Parse(dt.Rows[i]["time_limit"].ToString());
                    dt.Rows[i]["time_limit"] = (time_limit / 60).ToString();
                }
                dt.Rows[i]["total_score"] = total_score.ToString();
                // add_time is formatted as eight digits: year, month, day.
                dt.Rows[i]["str_add_time"] = String.Format("{0:yyyyMMdd}", dt.Rows[i]["add_time"]);
            }
            (sender as DataGrid).ItemsSource = dt.DefaultView;
            (sender as DataGrid).GridLinesVisibility = DataGridGridLinesVisibility.All;
        }
       
        /// <summary>
        /// 新增考试方案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            TestPlanEditWindow frm = new TestPlanEditWindow("Add");
            // ShowDialog blocks until the editor closes, and the Closed handler then rebinds so
            // saved changes appear.
            frm.Closed += new EventHandler(SelectWindowClosed);
            frm.ShowDialog();
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Each row's edit button carries that plan's plan_no in its Tag.
            string plan_no = ((Button)sender).Tag.ToString();
             
            TestPlanEditWindow frm = new TestPlanEditWindow("Edit", plan_no);
            frm.Closed += new EventHandler(SelectWindowClosed);
            frm.ShowDialog();
        }
        public void SelectWindowClosed(object sender, System.EventArgs e)
        {
            DataBind(this.DataGrid_List, list);
        }
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            string plan_no = ((Button)sender).Tag.ToString();
            if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Student)
            {
                MineVo.BLL.learn_test_config bll = new MineVo.BLL.learn_test_config("spt_");
                // Deletion is keyed by the user's id and plan_no, then the grid is rebuilt from
                // the store.
                bll.Delete(LoginUser.stuModel.id, plan_no);
            }
            else if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Teacher)
            {
                MineVo.BLL.sqlite_learn_test_config bll = new MineVo.BLL.sqlite_learn_test_config();
                bll.Delete(LoginUser.modelUser.id, plan_no);
            }

            DataBind(DataGrid_List, list);
        }
        private void btnReload_Click(object sender, RoutedEventArgs e)
        {
           
        } 

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
