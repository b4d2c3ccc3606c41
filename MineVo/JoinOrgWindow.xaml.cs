/*
 * Shows the logged-in user's name, sex and current organization, and lets them join a class or
 * school by invitation code through the app_join_org action. identity_id 1 is handled as a student
 * and 2 as staff. That value picks the labels, which cached profile (studentModel or staffModel)
 * supplies the name and id, and which editor btnEdit opens. After each editor closes, a handler
 * re-reads the shared profile that the editor may have updated. A successful join replaces
 * LoginUser.modelUser.orgModel with the organization parsed from the reply.
 */
using System;
using System.Windows;
using SymeTec.Model;
using SymeTec.Common;

namespace MineVo
{
    /// <summary>
    /// JoinOrgWindow.xaml 的交互逻辑
    /// </summary>
    public partial class JoinOrgWindow : Window
    {
        /// <summary>
        /// Holds the trimmed invitation code from the last save, which is sent as org_code.
        /// </summary>
        string call_index = string.Empty;
        public JoinOrgWindow()
        {
            this.InitializeComponent();

            // Any other identity_id leaves the title, labels, name and sex untouched.
            if (LoginUser.modelUser.identity_id == 1)
            {
                this.Title = "加入班级";
                tbOrg.Text = "所在班级：";
                tbOrgCode.Text = "班级邀请码：";
                if (LoginUser.modelUser.studentModel != null)
                {
                    this.txtName.Text = LoginUser.modelUser.studentModel.name;
                    this.txtSex.Text = LoginUser.modelUser.studentModel.sex;
                }
                else
                {
                    this.txtName.Text = "<未设置>";
                    this.txtSex.Text = "<未设置>";
                }
            }
            else if (LoginUser.modelUser.identity_id == 2)
            {
                this.Title = "加入学校";
                tbOrg.Text = "所在学校：";
                tbOrgCode.Text = "学校邀请码：";
                if (LoginUser.modelUser.staffModel != null)
                {
                    this.txtName.Text = LoginUser.modelUser.staffModel.real_name;
                    this.txtSex.Text = LoginUser.modelUser.staffModel.sex;
                }
                else
                {
                    this.txtName.Text = "<未设置>";
                    this.txtSex.Text = "<未设置>";
                }
            }

            if (LoginUser.modelUser.orgModel != null)
            {
                this.txtOrg.Text = LoginUser.modelUser.orgModel.title;
            }
            else
            {
                this.txtOrg.Text = "<未设置>";
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Stays 0 when the matching profile is missing or identity_id is neither 1 nor 2.
            int id = 0;
            call_index = txtCallIndex.Text.Trim();
            if (LoginUser.modelUser.identity_id == 1)
            {
                if (LoginUser.modelUser.studentModel != null)
                {
                    id = LoginUser.modelUser.studentModel.id;
                }
            }
            else if (LoginUser.modelUser.identity_id == 2)
            {
                if (LoginUser.modelUser.staffModel != null)
                {
                    id = LoginUser.modelUser.staffModel.id;
                }
            }
            string strParam = "user_id=" + LoginUser.modelUser.id.ToString() + "&identity_id=" + LoginUser.modelUser.identity_id.ToString() + "&id=" + id.ToString() + "&org_code=" + call_index;

            Msg model = SymeTec.Common.JsonHelper.JSONToObject<Msg>(XNetRequest.PostUrl(LoginUser.apiurl + "/tools/app_ajax.ashx?action=app_join_org", strParam));
            if (model != null)
            {
                // MessageBox.Show is modal, so the fields below update only after the user
                // dismisses the message.
                MessageBox.Show(model.msg, "提示");
                if (model.status == 1)
                {
                    LoginUser.modelUser.orgModel = SymeTec.Common.JsonHelper.JSONToObject<organization>(model.tag);
                    // If the tag does not parse to an organization, orgModel becomes null. The
                    // field then shows the unset placeholder and the typed code is kept.
                    if (LoginUser.modelUser.orgModel != null)
                    {
                        this.txtOrg.Text = LoginUser.modelUser.orgModel.title;
                        txtCallIndex.Text = "";
                    }
                    else
                    {
                        this.txtOrg.Text="<未设置>";
                    }

                }
                else
                {
                    // A failed join clears the code so a new one can be typed.
                    txtCallIndex.Text = "";
                }
            }
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (LoginUser.modelUser.identity_id == 1)
            {
                EditStudentWindow win = new EditStudentWindow(LoginUser.modelUser.studentModel);
                // Subscribed before ShowDialog so the refresh runs when the modal editor closes,
                // whether the user saved or cancelled.
                win.Closed += EditStudentWindowClosed;
                win.ShowDialog();
            }
            else if (LoginUser.modelUser.identity_id == 2)
            {
                EditStaffWindow win = new EditStaffWindow(LoginUser.modelUser.staffModel);
                win.Closed += EditStaffWindowClosed;
                win.ShowDialog();
            }
        }

        private void EditStudentWindowClosed(object sender, EventArgs e)
        {
            // If the editor's save failed or was cancelled, the cached profile is unchanged and
            // the fields are simply rewritten with the same values.
            if (LoginUser.modelUser.studentModel != null)
            {
                this.txtName.Text = LoginUser.modelUser.studentModel.name;
                this.txtSex.Text = LoginUser.modelUser.studentModel.sex;
            }

        }
        private void EditStaffWindowClosed(object sender, EventArgs e)
        {
            if (LoginUser.modelUser.staffModel != null)
            {
                this.txtName.Text = LoginUser.modelUser.staffModel.real_name;
                this.txtSex.Text = LoginUser.modelUser.staffModel.sex;
            }

        }
    }
}
