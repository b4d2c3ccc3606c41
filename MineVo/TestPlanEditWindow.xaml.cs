/*
 * Edits one test plan. On open, a background worker downloads the major list from the server and
 * upserts it into the local store picked by user type: the spt_ store for students, the sqlite
 * store for teachers. On the UI thread it then fills the subject box and, when plan_no names a
 * stored plan, loads that plan and its per-category rows into listLTCT, which backs the grid. Add
 * and Delete change only listLTCT. Save totals those rows and writes them back as config_json
 * along with counts and scores, either adding a new plan or updating the loaded one according to
 * action; a failed write shows a message and keeps the window open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MineVo
{
    public partial class TestPlanEditWindow : System.Windows.Window
    {
        /// <summary>
        /// Either "Add" or "Edit"; btnSave_Click branches on it, and any other value saves nothing
        /// and just closes.
        /// </summary>
        private string action = string.Empty;
        private string plan_no = string.Empty;
        /// <summary>
        /// Plan being edited; DataBind replaces this instance with the one read by plan_no, and the
        /// Edit save mutates and writes back that loaded object.
        /// </summary>
        SymeTec.Model.learn_test_config model = new SymeTec.Model.learn_test_config();
        /// <summary>
        /// Plan store used for students; teachers use the sqlite store in the next field, and every
        /// read and write below picks one by LoginUser.sysUserType.
        /// </summary>
        MineVo.BLL.learn_test_config bllLan = new MineVo.BLL.learn_test_config("spt_");
        MineVo.BLL.sqlite_learn_test_config bll = new MineVo.BLL.sqlite_learn_test_config();
        List<SymeTec.Model.learn_major> list = new List<SymeTec.Model.learn_major>();
        /// <summary>
        /// Per-category rows shown in DataGrid_List; serialized into config_json on save and summed
        /// into the plan's counts and scores.
        /// </summary>
        List<SymeTec.Model.learn_test_config_tx> listLTCT = new List<SymeTec.Model.learn_test_config_tx>();
        public TestPlanEditWindow(string action, string plan_no = "")
        {
            InitializeComponent();
            this.action = action;
            this.plan_no = plan_no;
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
            // Blocking HTTP call; it runs on the worker thread so the window can paint while it
            // waits.
            string str = SymeTec.Common.XNetRequest.PostUrl(LoginUser.apiurl + "/tools/learn_ajax.ashx?action=get_major&identity_id=1", "");
            list = SymeTec.Common.JsonHelper.JSONToObject<List<SymeTec.Model.learn_major>>(str);
            if (list.Count > 0)
            {
                //本地保存开始
                if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Student)
                {
                    // Upsert by id: existing majors are overwritten and new ones added, so
                    // reopening the window never duplicates rows. Users who are neither student
                    // nor teacher store nothing.
                    MineVo.BLL.learn_major bll = new MineVo.BLL.learn_major("spt_");
                    foreach (var p in list)
                    {
                        if (!bll.Exists(p.id))
                        {
                            bll.Add(p);
                        }
                        else
                        {
                            bll.Update(p);
                        }
                    }
                }
                else if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Teacher)
                {
                    MineVo.BLL.sqlite_learn_major bll = new MineVo.BLL.sqlite_learn_major();
                    foreach (var p in list)
                    {
                        if (!bll.Exists(p.id))
                        {
                            bll.Add(p);
                        }
                        else
                        {
                            bll.Update(p);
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
            // DataBind touches controls, so it is queued onto the window's dispatcher after the
            // download finishes.
            this.Dispatcher.BeginInvoke((Action)delegate ()
            {
                this.DataBind();
            });
        }
        private void DataBind()
        {
            tbMajor.Text = LoginUser.cur_major_title;
            // Subjects are the children of the first entry of LoginUser.listCategory; each Tag
            // keeps the id, which is parsed back to an int when a row is added.
            foreach(SymeTec.Model.XNodeItem model in LoginUser.listCategory[0].children)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = model.display_name;
                item.Tag = model.id;
                cbSubject.Items.Add(item);
            }
            // Selecting the first subject raises SelectionChanged, which fills the chapter box for
            // it.
            cbSubject.SelectedIndex = 0;

            // The plan is read by plan_no from the store matching the user type; a null result
            // leaves the form blank, which is the Add case's starting state.
            if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Student)
            {
                model = bllLan.GetModel(plan_no);

            }
            else if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Teacher)
            {
                model = bll.GetModel(plan_no);
            }
            if (model != null)
            {
                tbTitle.Text = model.title;
                // Only is_from values 0 and 2 are mapped to radio buttons; any other value checks
                // neither. btnSave_Click writes the same two values back.
                if(model.is_from==0)
                {
                    rbFromDone.IsChecked = true;
                }
                else if(model.is_from==2)
                {
                    rbFromAll.IsChecked = true;
                }
                // time_limit is stored in seconds and shown in minutes with integer division, e.g.
                // 2700 shows "45" and 90 shows "1".
                tbTimeLimit.Text = (model.time_limit / 60).ToString();
                if(model.is_default==1)
                {
                    cbIsDefault.IsChecked = true;
                }
                else
                {
                    cbIsDefault.IsChecked = false;
                }
                listLTCT = SymeTec.Common.JsonHelper.JSONToObject<List<SymeTec.Model.learn_test_config_tx>>(model.config_json);
                foreach (SymeTec.Model.learn_test_config_tx model2 in listLTCT)
                {
                    // Titles are refreshed only from top-level entries of listCategory; a row
                    // whose category_id is a subject or chapter id is not found there and keeps
                    // the title stored in config_json.
                    var muban = LoginUser.listCategory.Find(p => p.id == model2.category_id);
                    if (muban != null)
                    {
                        model2.category_title = muban.display_name;
                    }
                }
                DataGrid_List.ItemsSource = listLTCT;
                DataGrid_List.GridLinesVisibility = DataGridGridLinesVisibility.All;
            }
        }

        private void cbSubject_SelectionIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            // The subject Tag was set from an id in DataBind, so it parses back to the int used to
            // find that subject's chapters.
            int category_id = int.Parse(((ComboBoxItem)cbSubject.SelectedItem).Tag.ToString());
            SymeTec.Model.XNodeItem subject = LoginUser.listCategory[0].children.Find(p => p.id == category_id);

            // Chapters are cleared even when no subject matches, so a previous subject's chapters
            // never remain selectable.
            cbChapter.Items.Clear();
            if (subject != null)
            {
                foreach (SymeTec.Model.XNodeItem model in subject.children)
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.Content = model.display_name;
                    item.Tag = model.id;
                    cbChapter.Items.Add(item);
                }
            }
        }
        private void cbChapter_SelectionIndexChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The new row takes the selected chapter if there is one, otherwise the selected
                // subject; with no subject selected category_id keeps its default value.
                SymeTec.Model.learn_test_config_tx model = new SymeTec.Model.learn_test_config_tx();               
                if (cbSubject.SelectedItem != null)
                {
                    ComboBoxItem item = (cbSubject.SelectedItem as ComboBoxItem);                    
                    if (cbChapter.SelectedItem!= null)
                    {
                        ComboBoxItem item2 = (cbChapter.SelectedItem as ComboBoxItem);
                        model.category_id = int.Parse((item2.Tag.ToString()));
                        model.category_title = item2.Content.ToString();
                    }
                    else
                    {
                        model.category_id = int.Parse(item.Tag.ToString());
                        model.category_title = item.Content.ToString();
                    }
                }
             
                // At most one row per category_id; adding a category already in the list is
                // silently ignored.
                if(listLTCT.Find(p=>p.category_id==model.category_id)==null)
                {
                    listLTCT.Add(model);
                }
            }
            catch (Exception ex)
            {
                // Errors are only shown; the grid is still rebound below.
                MessageBox.Show(ex.Message);
            }
            // A plain List raises no change notifications, so ItemsSource is cleared and
            // reassigned to make the grid re-read it.
            DataGrid_List.ItemsSource = null;
            DataGrid_List.ItemsSource = listLTCT;
            DataGrid_List.GridLinesVisibility = DataGridGridLinesVisibility.All;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The row's delete button carries the row's category_id in its Tag; since Add keeps
            // ids unique, at most one row matches.
            int category_id = int.Parse(((Button)sender).Tag.ToString());
            var del = listLTCT.Find(p => p.category_id == category_id);
            if(del!=null)
            {
                listLTCT.Remove(del);
            }
            DataGrid_List.ItemsSource = null;
            DataGrid_List.ItemsSource = listLTCT;
            DataGrid_List.GridLinesVisibility = DataGridGridLinesVisibility.All;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string title = tbTitle.Text;
            int is_from = 0;
            int time_limit = 0;
            // Empty or non-numeric text leaves time_limit at 0, which the check below rejects
            // before anything is written.
            int.TryParse(tbTimeLimit.Text.Trim(), out time_limit);
            if (rbFromDone.IsChecked == true)
            {
                is_from = 0;
            }
            else if(rbFromAll.IsChecked==true)
            {
                is_from = 2;
            }
            int is_default = 0;
            if(cbIsDefault.IsChecked == true)
            {
                is_default = 1;
            }
            else
            {
                is_default = 0;
            }

            if (time_limit == 0)
            {
                MessageBox.Show("友情提醒：请设置时长，时长单位为分钟！", "提示");
                tbTimeLimit.Focus();
                return;
            }

            int danxuan_total = 0;
            int duoxuan_total = 0;
            int panduan_total = 0;
            int jiexi_total = 0;

            int danxuan_score = 0;
            int duoxuan_score = 0;
            int panduan_score = 0;
            int jiexi_score = 0;
            // Counts add up directly and scores add standard score times count, e.g. rows with
            // danxuan 10 at 2 and 5 at 3 give danxuan_total 15 and danxuan_score 35.
            foreach (SymeTec.Model.learn_test_config_tx model in listLTCT)
            {
                danxuan_total += model.danxuan_total;
                duoxuan_total += model.duoxuan_total;
                panduan_total += model.panduan_total;
                jiexi_total += model.jiexi_total;

                danxuan_score += model.danxuan_standard_score * model.danxuan_total;
                duoxuan_score += model.duoxuan_standard_score * model.duoxuan_total;
                panduan_score += model.panduan_standard_score * model.panduan_total;
                jiexi_score += model.jiexi_standard_score * model.jiexi_total;
            }

            if (this.action == "Add")
            {
                
                SymeTec.Model.learn_test_config model2 = new SymeTec.Model.learn_test_config();
                // New plans get a fresh plan_no; this is the key the list window later uses to
                // edit and delete them.
                model2.plan_no = "P" + SymeTec.Common.Utils.GetDateNumber(17);
                if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Student)
                {
                    model2.user_id = LoginUser.stuModel.id;
                }
                else if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Teacher)
                {
                    model2.user_id = LoginUser.modelUser.id;
                }
                model2.title = title;
                model2.config_json = SymeTec.Common.JsonHelper.ObjectToJSON(listLTCT);
                model2.danxuan_count = danxuan_total;
                model2.duoxuan_count = duoxuan_total;
                model2.panduan_count = panduan_total;
                model2.jiexi_count = jiexi_total;
                model2.danxuan_score = danxuan_score;
                model2.duoxuan_score = duoxuan_score;
                model2.panduan_score = panduan_score;
                model2.jiexi_score = jiexi_score;
                model2.danxuan_done = "";
                model2.duoxuan_done = "";
                model2.panduan_done = "";
                model2.jiexi_done = "";
                model2.is_from = is_from;
                model2.is_sys = 0;
                // Minutes entered are stored as seconds, e.g. 45 becomes 2700, matching the
                // division by 60 in DataBind.
                model2.time_limit = time_limit * 60;
                model2.is_default = is_default;
                model2.major_id = LoginUser.cur_major_id;
                model2.add_time = DateTime.Now;
                int result = 0;
                // The default flag of the user's plans in this major is cleared before Add, so the
                // new plan's is_default=1 is written after the clear rather than being reset by
                // it.
                if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Student)
                {
                    if(is_default==1)
                    {
                        bllLan.UpdateField(LoginUser.cur_major_id, LoginUser.stuModel.id,"is_default=0");
                    }
                    result = bllLan.Add(model2);
                }
                else if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Teacher)
                {
                    if (is_default == 1)
                    {
                        bll.UpdateField(LoginUser.cur_major_id, LoginUser.modelUser.id, "is_default=0");
                    }
                    result = bll.Add(model2);
                }
                // Add reports failure as 0; the window stays open so the input is not lost.
                if (result == 0)
                {
                    MessageBox.Show("添加失败！");
                    return;
                }
            }
            else if (this.action == "Edit")
            {
                // Edit reuses the model loaded in DataBind, so plan_no, user_id, add_time and
                // is_sys keep their stored values while the done fields are reset.
                model.title = title;
                model.config_json = SymeTec.Common.JsonHelper.ObjectToJSON(listLTCT);
                model.danxuan_count = danxuan_total;
                model.duoxuan_count = duoxuan_total;
                model.panduan_count = panduan_total;
                model.jiexi_count = jiexi_total;
                model.danxuan_score = danxuan_score;
                model.duoxuan_score = duoxuan_score;
                model.panduan_score = panduan_score;
                model.jiexi_score = jiexi_score;
                model.danxuan_done = "";
                model.duoxuan_done = "";
                model.panduan_done = "";
                model.jiexi_done = "";
                model.is_from = is_from;
                model.time_limit = time_limit * 60;
                model.is_default = is_default;
                model.major_id = LoginUser.cur_major_id;
                bool result = false;
                // Same clear-then-write order as the Add branch; Update reports failure as false.
                if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Student)
                {
                    if (is_default == 1)
                    {
                        bllLan.UpdateField(LoginUser.cur_major_id, LoginUser.stuModel.id, "is_default=0");
                    }
                    result = bllLan.Update(model);
                }
                else if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Teacher)
                {
                    if (is_default == 1)
                    {
                        bll.UpdateField(LoginUser.cur_major_id, LoginUser.modelUser.id, "is_default=0");
                    }
                    result = bll.Update(model);
                }
                if (result == false)
                {
                    MessageBox.Show("更新失败！");
                    return;
                }
            }
            Close();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void tbTimeLimit_KeyDown(object sender, KeyEventArgs e)
        {
            // Only digit keys on the main row and the numeric pad pass; every other key is marked
            // handled and does not reach the box.
            if ((int)e.Key >= (int)System.Windows.Input.Key.NumPad0 && (int)e.Key <= (int)System.Windows.Input.Key.NumPad9)
            {
                e.Handled = false;//输入0-9
            }
            else if ((int)e.Key >= (int)System.Windows.Input.Key.D0 && (int)e.Key <= (int)System.Windows.Input.Key.D9)
            {
                e.Handled = false;//输入0-9
            }
            else
            {
                e.Handled = true;//输入已屏蔽
            }
        }
        private void tbTimeLimit_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string Number = tbTimeLimit.Text;
               // An empty box is left alone so the user can clear it while typing.
               if (""==Number || Number == null)
                {
                    return;//判断文本是否为空
                }
                int inum = int.Parse(tbTimeLimit.Text);
               // Reassigning Text raises TextChanged again, which normalizes input such as "007"
               // to "7".
               tbTimeLimit.Text = inum.ToString();

               // Values above 999 are cut to their first two characters, e.g. "1234" becomes "12";
               // setting Text moves the caret, so it is put back at the end.
               if (inum > 999)
               {
                   tbTimeLimit.Text = tbTimeLimit.Text.Remove(2);
                   tbTimeLimit.SelectionStart = tbTimeLimit.Text.Length;//光标显示在文本框最后位置
               }

            }
            catch (Exception ex)
            {
                // Text that int.Parse rejects, such as a number past int range, ends up here.
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
