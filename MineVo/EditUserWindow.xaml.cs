/*
 * Shows a form for adding or editing a learner account and saves it through
 * MineVo.BLL.learn_users. The constructor fills the fields from an existing user and loads grades,
 * majors and classes, preselecting them from LoginUser.cur_xnodeitem and LoginUser.cur_major_id.
 * cbGrade_SelectionChanged reloads the class list when the grade changes. btnSave_Click checks the
 * fields in order, builds a fresh model, and then either adds it or updates the record whose id
 * was copied from the user passed in.
 */
using System;
using System.Windows;
using System.Data;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Text;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.UI;
using MineVo.BLL;
using MineVo.SModel;

namespace MineVo
{
    /// <summary>
    /// EditUserWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EditUserWindow : Window
    {
        //步骤步值改变事件句柄
        public event ChangeTextHandler ChangeTextEvent = null;

        /// <summary>
        /// User being edited, or null when adding; on save only its id is reused.
        /// </summary>
        private MineVo.SModel.learn_users modelUser;
        private string action = string.Empty;

        public EditUserWindow(Window owner, string action, MineVo.SModel.learn_users modelUser, SymeTec.Model.sys_category model = null)
        {
            InitializeComponent();
            this.Owner = owner;
            this.modelUser = modelUser;
            this.action = action;

            // Prefill is skipped when no user is given. A sex value other than the two expected
            // strings leaves both radio buttons clear.
            if (modelUser != null)
            {
                this.txtCandidateNo.Text = modelUser.candidate_no;
                this.txtName.Text = modelUser.name;

                if (modelUser.sex == "男")
                {
                    rbSex1.IsChecked = true;
                }
                if (modelUser.sex == "女")
                {
                    rbSex2.IsChecked = true;
                }

                this.txtPassword.Text = modelUser.password;
                // Identity ids start at 1 while combo indexes start at 0, so identity_id 2 selects
                // the second item.
                this.cbIdentityId.SelectedIndex = modelUser.identity_id - 1;
            }

            //班级类别初始化
            MineVo.BLL.sys_category cbll = new MineVo.BLL.sys_category("spt_", "learn_class");
            // Each grade item carries the row id as a string Tag, which is parsed back to int on
            // selection change and on save.
            DataTable dtGrade = cbll.GetLayerList(-1, 1);
            
            for (int i = 0; i < dtGrade.Rows.Count; i++)
            {
                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = dtGrade.Rows[i]["title"].ToString();
                cbi.Tag = dtGrade.Rows[i]["id"].ToString();

                // Selects the grade whose tag equals either the current node's id or its parent
                // id, so the grade is preselected whether the node is a grade or a class under it.
                if (LoginUser.cur_xnodeitem != null)
                {
                    if (cbi.Tag.ToString() == LoginUser.cur_xnodeitem.id.ToString())
                    {
                        cbi.IsSelected = true;
                    }
                    else if (cbi.Tag.ToString() == LoginUser.cur_xnodeitem.parent_id.ToString())
                    {
                        cbi.IsSelected = true;
                    }
                }

                this.cbGrade.Items.Add(cbi);
            }

            // Each major item's Tag holds the whole learn_order_major object, which btnSave_Click
            // casts back to read the id, title and call index.
            foreach (SymeTec.Model.learn_order_major m in LoginUser.listOrderMajor)
            {
                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = m.major_title;
                cbi.Tag = m;
                
                if (m.major_id == LoginUser.cur_major_id)
                {
                    cbi.IsSelected = true;
                }

                this.cbMajor.Items.Add(cbi);
            }

            if (LoginUser.cur_xnodeitem != null)
            {
                //班级
                DataTable dtClass = null;
                // A node with a parent is a class, so its siblings under the parent grade are
                // listed; a node without one is a grade, so its own children are listed. Both
                // lists use the current major.
                if (LoginUser.cur_xnodeitem.parent_id > 0)
                {
                    dtClass = cbll.GetChildList(LoginUser.cur_xnodeitem.parent_id, LoginUser.cur_major_id);
                }
                else
                {
                    dtClass = cbll.GetChildList(LoginUser.cur_xnodeitem.id, LoginUser.cur_major_id);
                }

                if (dtClass != null)
                {
                    this.cbClass.Items.Clear();

                    for (int i = 0; i < dtClass.Rows.Count; i++)
                    {
                        ComboBoxItem cbi = new ComboBoxItem();
                        cbi.Content = dtClass.Rows[i]["title"].ToString();
                        cbi.Tag = dtClass.Rows[i]["id"].ToString();

                        // Preselects the class whose id equals the current node's id.
                        if (cbi.Tag.ToString() == LoginUser.cur_xnodeitem.id.ToString())
                        {
                            cbi.IsSelected = true;
                        }

                        this.cbClass.Items.Add(cbi);
                    }
                }
            }
        }
        //保存按钮事件
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The identity combo must have a selection, because its Tag is read with no null
            // check.
            string identityId = ((ComboBoxItem)this.cbIdentityId.SelectedItem).Tag.ToString();
            string candidateNo = this.txtCandidateNo.Text.Trim();
            string name = this.txtName.Text.Trim();
            string classGrade = string.Empty;

            // Grade, class and major fall back to empty strings when nothing is selected; the
            // checks below then focus that field and return.
            if (((ComboBoxItem)this.cbGrade.SelectedItem) != null)
            {
                classGrade = ((ComboBoxItem)this.cbGrade.SelectedItem).Tag.ToString();
            }

            string classId = string.Empty;
            if (((ComboBoxItem)this.cbClass.SelectedItem) != null)
            {
                classId = ((ComboBoxItem)this.cbClass.SelectedItem).Tag.ToString();
            }

            string majorId = string.Empty;
            string majorTitle = string.Empty;
            string majorCallIndex = string.Empty;
            if (((ComboBoxItem)this.cbMajor.SelectedItem) != null)
            {
                SymeTec.Model.learn_order_major m = (SymeTec.Model.learn_order_major)((ComboBoxItem)this.cbMajor.SelectedItem).Tag;
                if (m != null)
                {
                    majorId = m.major_id.ToString();
                    majorTitle = m.major_title.ToString();
                    majorCallIndex = m.major_call_index.ToString();
                }
            }

            string sex = string.Empty;
            // Sex is the Content text of whichever radio button in spSex is checked; every child
            // of spSex is cast to RadioButton.
            foreach (UIElement ue in this.spSex.Children)
            {
                if (((RadioButton)ue).IsChecked == true)
                {
                    sex = ((RadioButton)ue).Content.ToString();
                }
            }

            string password = this.txtPassword.Text.Trim();

            if (candidateNo.Equals(""))
            {
                this.txtCandidateNo.Focus();
                return;
            }

            if (candidateNo.Equals(""))
            {
                this.txtCandidateNo.Focus();
                return;
            }

            //验证
            if (this.action == "Add" && (new MineVo.BLL.learn_users("spt_").Exists(candidateNo)))
            {
                XMessageBox.Show("账号已存在，请重设账号！", "提示");
                this.txtCandidateNo.Focus();
                return;
            }

            if (name.Equals(""))
            {
                this.txtName.Focus();
                return;
            }

            if (sex.Equals(""))
            {
                this.rbSex1.Focus();
                return;
            }

            if (classGrade.Equals(""))
            {
                this.cbGrade.Focus();
                return;
            }

            if (classId.Equals(""))
            {
                this.cbClass.Focus();
                return;
            }

            if (majorId.Equals(""))
            {
                this.cbMajor.Focus();
                return;
            }

            if (password.Equals(""))
            {
                this.txtPassword.Focus();
                return;
            }

            // A new model is built instead of changing the passed-in one; for edits the id is
            // copied so that Update targets the existing record.
            MineVo.SModel.learn_users modelUser = new MineVo.SModel.learn_users();
            MineVo.BLL.learn_users bllUser = new MineVo.BLL.learn_users("spt_");

            if (this.modelUser != null)
            {
                modelUser.id = this.modelUser.id;
            }

            // The checks above keep empty strings out of these parses; a non-numeric tag would
            // throw FormatException.
            modelUser.identity_id = int.Parse(identityId);
            modelUser.class_id = int.Parse(classId);
            modelUser.major_id = int.Parse(majorId);
            modelUser.candidate_no = this.txtCandidateNo.Text;
            modelUser.name = name;
            modelUser.sex = sex;
            modelUser.email = "";
            modelUser.salt = "";
            modelUser.password = password;
            modelUser.user_id = 0;
            modelUser.add_time = DateTime.Now;
            modelUser.update_time = modelUser.add_time;
            modelUser.class_title = "";

            // class_list wraps the grade and class ids in commas, e.g. grade 3 and class 12 give
            // ",3,12,".
            StringBuilder sb = new StringBuilder();
            sb.Append(",");
            sb.AppendFormat("{0}", classGrade);
            sb.Append(",");
            sb.AppendFormat("{0}", classId);
            sb.Append(",");

            modelUser.class_list = sb.ToString();
            // The chosen major also becomes the default major, along with its title and call
            // index.
            modelUser.default_major_id = modelUser.major_id;
            modelUser.default_major_title = majorTitle;
            modelUser.default_major_callindex = majorCallIndex;

            // Any action other than "Add" is saved as an update; on failure the window stays open.
            if (this.action == "Add")
            {
                if (bllUser.Add(modelUser) > 0)
                {
                    this.Close();
                }
            }
            else
            {
                if (bllUser.Update(modelUser) == true)
                {
                    this.Close();
                }
            }
        }

        //取消按钮事件
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        //班级选择函数
        private void cbGrade_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //班级
            DataTable dtClass = null;
            MineVo.BLL.sys_category cbll = new MineVo.BLL.sys_category("spt_", "learn_class");
            // Lists the classes of the newly chosen grade for LoginUser.cur_major_id, not for the
            // major picked in cbMajor. The class list is rebuilt with no item preselected.
            int parentClassId = int.Parse(((ComboBoxItem)this.cbGrade.SelectedItem).Tag.ToString());
            dtClass = cbll.GetChildList(parentClassId, LoginUser.cur_major_id);

            if (dtClass != null)
            {
                this.cbClass.Items.Clear();

                for (int i = 0; i < dtClass.Rows.Count; i++)
                {
                    ComboBoxItem cbi = new ComboBoxItem();
                    cbi.Content = dtClass.Rows[i]["title"].ToString();
                    cbi.Tag = dtClass.Rows[i]["id"].ToString();

                    this.cbClass.Items.Add(cbi);
                }
            }
        }
    }
}
