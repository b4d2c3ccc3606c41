/*
 * Runs a three-step wizard for creating or editing a learning task. Step 1 fills the shared
 * learn_task model from the setup page, step 2 records the chosen test papers, and step 3 shows a
 * confirmation page before Save writes the model through the business layer. PageUp swaps the page
 * shown in pageFrame and sets which buttons are visible for the step, while the Previous and Next
 * handlers move curStep between 1 and 3. Each page is built once, given the same model instance
 * and cached in pageDic, so going back keeps earlier input and later pages see what earlier steps
 * wrote into the model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Text;
using SymeTec.Model;
using SymeTec.Common;
using MineVo.UI;
using MineVo.BLL;

namespace MineVo
{
    /// <summary>
    /// EditTaskWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EditTaskWindow : Window
    {
        //步骤步值改变事件句柄
        public event ChangeTextHandler ChangeTextEvent = null;

        private Page curPage = new Page();
        /// <summary>
        /// Pages keyed by step title; each is created on its first visit and reused afterwards.
        /// </summary>
        private Dictionary<string, Page> pageDic = new Dictionary<string, Page>();
        /// <summary>
        /// Current wizard step, kept within 1 to 3 by the Previous and Next handlers.
        /// </summary>
        private int curStep = 1;
        private string strTasktype = string.Empty;
        private string action = string.Empty;
        /// <summary>
        /// Single model shared by all pages; when a model is passed in it replaces this one, so
        /// edits are made on the caller's object.
        /// </summary>
        private SymeTec.Model.learn_task model = new SymeTec.Model.learn_task();
        private MineVo.BLL.learn_task bll = new MineVo.BLL.learn_task("spt_");

        public EditTaskWindow(Window owner, string strTaskType, string action, SymeTec.Model.learn_task model = null)
        {
            InitializeComponent();
            this.Owner = owner;
            this.action = action;

            // When editing, the task type comes from the model's category_id and overrides the
            // strTaskType argument, e.g. category_id 4 becomes "examtask"; a category outside 2 to
            // 5 keeps the argument.
            if (model != null)
            {
                switch (model.category_id)
                {
                    case 2:
                        strTaskType = "worktask";
                        break;
                    case 3:
                        strTaskType = "exertask";
                        break;
                    case 4:
                        strTaskType = "examtask";
                        break;
                    case 5:
                        strTaskType = "expetask";
                        break;
                }
            }

            //任务类型
            this.strTasktype = strTaskType;

            if (model != null)
            {
                this.model = model;
            }

            //页面
            PageUp(strTaskType, this.curStep);
        }

        //页面控制用户函数
        private void PageUp(string strTaskType, int step)
        {
            // Each step block sets the buttons: step 1 hides Previous, and step 3 swaps Next for
            // Save. A step outside 1 to 3 changes nothing.
            if (step == 1)
            {
                this.btnPrevious.Visibility = Visibility.Collapsed;
                this.btnNext.Visibility = Visibility.Visible;
                this.btnSave.Visibility = Visibility.Collapsed;

                if (!pageDic.ContainsKey("任务设置"))
                {
                    // The setup page is built only once, so the action and model given here hold
                    // for the whole life of the window.
                    pageDic.Add("任务设置", new PageTaskSetup(strTaskType, this.action, this.model));
                }
                this.pageFrame.Navigate(pageDic["任务设置"]);
                this.curPage = pageDic["任务设置"];
            }

            if (step == 2)
            {
                this.btnPrevious.Visibility = Visibility.Visible;
                this.btnNext.Visibility = Visibility.Visible;
                this.btnSave.Visibility = Visibility.Collapsed;

                if (!pageDic.ContainsKey("任务选择"))
                {
                    // Built with the same model object, so it sees the values that step 1 wrote
                    // into it.
                    pageDic.Add("任务选择", new PageTaskSelect(this.model));
                }
                this.pageFrame.Navigate(pageDic["任务选择"]);
                this.curPage = pageDic["任务选择"];
            }

            if (step == 3)
            {
                this.btnPrevious.Visibility = Visibility.Visible;
                this.btnNext.Visibility = Visibility.Collapsed;
                this.btnSave.Visibility = Visibility.Visible;

                if (!pageDic.ContainsKey("任务确认"))
                {
                    pageDic.Add("任务确认", new PageTaskConfirm(this.model));
                }
                this.pageFrame.Navigate(pageDic["任务确认"]);
                this.curPage = pageDic["任务确认"];
            }
        }

        //页面控制函数
        //上一步按钮事件
        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            if (this.curStep > 1)
            {
                // Pre-decrement, so curStep is already lowered when PageUp runs; on step 1 the
                // click does nothing.
                PageUp(this.strTasktype, --this.curStep);
            }
        }

        //下一步按钮事件
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // curPage is the PageTaskSetup here, because PageUp set it when curStep became 1.
            if (this.curStep == 1)
            {
                // The Tag of the selected combo item holds the type key; the cast fails if no item
                // is selected.
                string strTaskType = ((ComboBoxItem)((PageTaskSetup)this.curPage).cbTaskType.SelectedItem).Tag.ToString();
                // categoryId stays 0 and class_list stays empty if the tag matches none of the
                // four keys; e.g. "exertask" gives 3 and ",1,3,".
                int categoryId = 0;
                string class_list = string.Empty;

                //任务类型
                if (strTaskType == "worktask") { categoryId = 2; class_list = ",1,2,"; }
                if (strTaskType == "exertask") { categoryId = 3; class_list = ",1,3,"; }
                if (strTaskType == "examtask") { categoryId = 4; class_list = ",1,4,"; }
                if (strTaskType == "expetask") { categoryId = 5; class_list = ",1,5,"; }

                //获取设置信息
                //任务类型
                string categoryTitle = ((ComboBoxItem)((PageTaskSetup)this.curPage).cbTaskType.SelectedItem).Content.ToString();
                //任务标题
                string title = ((PageTaskSetup)this.curPage).txtTitle.Text.Trim();
                //结束时间
                string endTime = ((PageTaskSetup)this.curPage).dpEndTime.Text.Trim();
                //任务选项                              
                int allowViewAnswer = 0;
                // Each checked option adds its own value to both counters, e.g. checking the first
                // and third gives allowViewAnswer 1 + 4 = 5 and showFlags 16777216 + 67108864 =
                // 83886080.
                int showFlags = 0;

                //提交查看答案
                if (((PageTaskSetup)this.curPage).cbAllowViewAnswer.IsChecked == true)
                {
                    allowViewAnswer += 1;
                    showFlags += 16777216;
                }

                //结束查看答案
                if (((PageTaskSetup)this.curPage).cbEndAllowViewAnswer.IsChecked == true)
                {
                    allowViewAnswer += 2;
                    showFlags += 33554432;
                }

                if (((PageTaskSetup)this.curPage).cbDisorder.IsChecked == true)
                {
                    allowViewAnswer += 4;
                    showFlags += 67108864;
                }

                // Builds a comma-wrapped list from the tags of the checked class boxes: tags 7 and
                // 9 give ",7,9,", and nothing checked gives an empty string. Every child of
                // panelClassList is cast to CheckBox.
                StringBuilder sb = new StringBuilder();
                UIElementCollection uie = ((PageTaskSetup)this.curPage).panelClassList.Children;

                if (uie.Count > 0)
                {
                    foreach (UIElement ue in uie)
                    {
                        if (((CheckBox)ue).IsChecked == true)
                        {
                            sb.AppendFormat(",{0}", ((CheckBox)ue).Tag.ToString());
                        }
                    }

                    // The closing comma is added only when something was appended, so an empty
                    // selection stays an empty string.
                    if (sb.Length > 0)
                    {
                        sb.Append(",");
                    }
                }

                string allowClassList = sb.ToString();

                // A missing title or end time focuses that field and returns before curStep
                // changes, which keeps the user on step 1.
                if (title.Equals(""))
                {
                    ((PageTaskSetup)this.curPage).txtTitle.Focus();
                    return;
                }

                if (endTime.Equals(""))
                {
                    ((PageTaskSetup)this.curPage).dpEndTime.Focus();
                    return;
                }

                // The model is filled only after validation passes, so a rejected click leaves it
                // untouched.
                this.model.major_id = LoginUser.cur_major_id;
                this.model.category_id = categoryId;

                // Only new tasks get a task number; edits keep the existing one.
                if (this.action == "Add")
                {
                    this.model.task_no = "K" + Utils.GetDateNumber(17);
                }

                this.model.title = title;
                // Convert.ToDateTime throws FormatException when the date text cannot be parsed.
                this.model.end_time = Convert.ToDateTime(endTime);
                this.model.user_id = 0;
                this.model.allow_view_answer = allowViewAnswer;
                this.model.allow_class_list = allowClassList;
                // Base value 20 plus the option flags; with the example above, is_show becomes
                // 83886100.
                this.model.is_show = 20 + showFlags;
                this.model.sort_id = 99;
                // add_time and update_time are reset to the same moment on every pass through step
                // 1, edits included.
                this.model.add_time = DateTime.Now;
                this.model.update_time = this.model.add_time;
                this.model.category_title = categoryTitle;
                this.model.class_list = class_list;
            }

            // This test reads curStep before the increment at the end, so a single click runs only
            // one of the two blocks.
            if (this.curStep == 2)
            {
                int row = ((PageTaskSelect)this.curPage).DataGrid_TaskList.Items.Count;
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < row; i++)
                {
                    // Takes each row container from the grid's generator, then finds the checkbox
                    // named myCB in the template of the first column.
                    DataGridRow dgRow = (DataGridRow)((PageTaskSelect)this.curPage).DataGrid_TaskList.ItemContainerGenerator.ContainerFromIndex(i);//根据行数获取行
                    ContentPresenter ctp = (ContentPresenter)((PageTaskSelect)this.curPage).DataGrid_TaskList.Columns[0].GetCellContent(dgRow);//根据列数和行，获取列所在单元格上的控件
                    CheckBox myCB = ctp.ContentTemplate.FindName("myCB", ctp) as CheckBox;//查找模板
                    if (myCB.IsChecked == true)
                    {
                        // Appends each checked paper's Tag with a trailing comma, e.g. "A1,B2,";
                        // the string passes through Utils.DelLastComma before it is stored in
                        // no_list.
                        sb.AppendFormat("{0},", myCB.Tag.ToString());
                    }
                }

                // If no paper is checked, a message is shown and the user stays on step 2.
                if (sb.Length == 0)
                {
                    MessageBox.Show("请选择试卷！");
                    return;
                }

                this.model.no_list = Utils.DelLastComma(sb.ToString());
            }

            // Advances only from steps 1 and 2; step 3 is left through Save.
            if (this.curStep < 3)
            {
                PageUp(this.strTasktype, ++this.curStep);
            }
        }

        //保存按钮事件
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            //添加
            if (this.action == "Add")
            {
                // Add counts as successful when it returns a positive value; otherwise the window
                // stays open and the model is kept.
                if (this.bll.Add(this.model) > 0)
                {
                    // The cached task table on LoginUser is reloaded before closing, so lists
                    // built from it include the saved task.
                    LoginUser.taskLanDT = DataLoadHelper.GetLanTaskData();
                    this.Close();
                }
            }

            //编辑
            if (this.action == "Edit")
            {
                // Update must return true; otherwise nothing happens and the window stays open.
                if (this.bll.Update(this.model) == true)
                {
                    LoginUser.taskLanDT = DataLoadHelper.GetLanTaskData();
                    this.Close();
                }
            }
        }
    }
}
