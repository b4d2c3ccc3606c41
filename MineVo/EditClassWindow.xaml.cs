/*
 * Edits one category record of the "learn_class" kind through the BLL sys_category class, both
 * adding and updating depending on the action string. The constructor fills the grade list from
 * GetLayerList rows and the major list from LoginUser.listOrderMajor. It preselects the record's
 * parent and the current major, and copies the title and call index into the text boxes. Saving
 * reads those controls back into the same model instance and calls Add or Update, and only on
 * success raises ChangeTextEvent and closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using MineVo.UI;
using MineVo.BLL;
using MineVo.SModel;
using SymeTec.Common;
using SymeTec.Model;

namespace MineVo
{
    /// <summary>
    /// EditClassWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EditClassWindow : Window
    {
        public event ChangeTextHandler ChangeTextEvent;
        private string action = string.Empty;
        /// <summary>
        /// Starts as a fresh instance and is replaced only by a non-null argument, so it is never
        /// null and the null checks below always pass.
        /// </summary>
        SymeTec.Model.sys_category model = new SymeTec.Model.sys_category();

        public EditClassWindow(Window owner,string action,SymeTec.Model.sys_category modelCategory)
        {
            InitializeComponent();
            System.Data.DataTable dt = null;
            this.Owner = owner;
            if (modelCategory != null)
            {
                model = modelCategory;
            }
            this.action = action;
            MineVo.BLL.sys_category caBLL = new MineVo.BLL.sys_category("spt_", "learn_class");
            dt = caBLL.GetLayerList(-1, 1);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Windows.Controls.ComboBoxItem item = new System.Windows.Controls.ComboBoxItem();
                item.Content = dt.Rows[i]["title"].ToString();
                item.Tag = dt.Rows[i]["id"].ToString();
                if (model != null)
                {
                    // Both sides are compared as strings, so a row whose id text equals parent_id,
                    // e.g. "3" against 3, becomes the selected grade.
                    if (item.Tag.ToString() == model.parent_id.ToString())
                    {
                        item.IsSelected = true;
                    }
                }
                this.cbGrade.Items.Add(item);
            }
            foreach (var dr in MineVo.LoginUser.listOrderMajor)
            {
                System.Windows.Controls.ComboBoxItem item = new System.Windows.Controls.ComboBoxItem();
                item.Content = dr.major_title;
                item.Tag = dr.major_id;
                // Preselects the major the logged-in user is currently working in, not the
                // record's own channel_id.
                if (item.Tag.ToString() == MineVo.LoginUser.cur_major_id.ToString())
                {
                    item.IsSelected = true;
                }
                this.cbMajor.Items.Add(item);
            }


            if (model != null)
            {
                this.tbClass.Text = model.title;
                this.tbCallIndex.Text = model.call_index;
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (this.cbGrade.SelectedItem == null)
            {
                this.cbGrade.Focus();
                return;
            }
            if (this.cbMajor.SelectedItem == null)
            {
                this.cbMajor.Focus();
                return;
            }
            // The tags hold id text set in the constructor; int.Parse throws if a tag is not
            // numeric.
            int grade_id = int.Parse(((System.Windows.Controls.ComboBoxItem)this.cbGrade.SelectedItem).Tag.ToString());
            int major_id = int.Parse(((System.Windows.Controls.ComboBoxItem)this.cbMajor.SelectedItem).Tag.ToString());
            string class_title = this.tbClass.Text.Trim();
            string callIndex = this.tbCallIndex.Text.Trim();
            // Values are trimmed, so text of only spaces counts as empty and focus moves to the
            // box instead of saving.
            if (class_title.Equals(""))
            {
                this.tbClass.Focus();
                return;
            }
            if (callIndex.Equals(""))
            {
                this.tbCallIndex.Focus();
                return;
            }
            MineVo.BLL.sys_category caBLL = new MineVo.BLL.sys_category("spt_", "learn_class");
            this.model.channel_id = major_id;
            this.model.title = class_title;
            this.model.call_index = callIndex;
            this.model.parent_id = grade_id;
            // Any action other than exactly "Add" (case-sensitive) goes to Update on the existing
            // record.
            if (action == "Add")
            {
                // On a zero or negative result nothing is shown, and the window stays open with
                // the entered values.
                if (caBLL.Add(this.model) > 0)
                {
                    ChangeTextEvent?.Invoke(this, e);
                    this.Close();
                }
            }
            else
            {
                if (caBLL.Update(this.model))
                {
                    ChangeTextEvent?.Invoke(this, e);
                    this.Close();
                }
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
