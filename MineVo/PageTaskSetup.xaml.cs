/*
 * Builds the first wizard step: it selects the task type whose Tag matches, sets the end date to
 * today by default, and for an edit copies the title, date and option flags from the model. Then
 * it adds one check box per class, ticked when the model lists that class.
 */
using System;
using System.Windows.Controls;
using SymeTec.Model;

namespace MineVo
{
    /// <summary>
    /// 任务向导第一步：类型、标题、结束时间、选项和允许的班级 (EditTaskWindow 读取这些控件)
    /// </summary>
    public partial class PageTaskSetup : Page
    {
        public PageTaskSetup(string taskType, string action, SymeTec.Model.learn_task model)
        {
            InitializeComponent();

            foreach (ComboBoxItem item in cbTaskType.Items)
            {
                if (item.Tag.ToString() == taskType)
                {
                    item.IsSelected = true;
                }
            }
            dpEndTime.SelectedDate = DateTime.Today;

            string allowClassList = string.Empty;
            if (action == "Edit")
            {
                txtTitle.Text = model.title;
                dpEndTime.SelectedDate = model.end_time;
                // allow_view_answer holds bit flags: 1 is view answer, 2 is view answer after the
                // end, 4 is disorder; a value of 5 ticks the first and third boxes.
                cbAllowViewAnswer.IsChecked = (model.allow_view_answer & 1) == 1;
                cbEndAllowViewAnswer.IsChecked = (model.allow_view_answer & 2) == 2;
                cbDisorder.IsChecked = (model.allow_view_answer & 4) == 4;
                allowClassList = model.allow_class_list;
            }

            //班级
            foreach (XNodeItem grade in DataLoadHelper.GetLanClassData())
            {
                foreach (XNodeItem item in grade.children)
                {
                    CheckBox cb = new CheckBox();
                    cb.Content = grade.name + item.name;
                    cb.Tag = item.id;
                    cb.Margin = new System.Windows.Thickness(0, 0, 20, 5);
                    // The list is matched as ",id,", so it needs commas at both ends: ",3,7,"
                    // ticks ids 3 and 7. For a new task the list is empty and nothing is ticked.
                    cb.IsChecked = (allowClassList ?? "").Contains("," + item.id + ",");
                    panelClassList.Children.Add(cb);
                }
            }
        }
    }
}
