/*
 * Lets the user enter a staff name and sex and posts them to the server's app_edit_staff action,
 * choosing "add" or "edit" by whether a staff record was passed in. On success it writes the
 * values into the shared LoginUser.modelUser.staffModel, which JoinOrgWindow reads when this
 * window closes.
 */
using System;
using System.Windows;
using SymeTec.Model;
using SymeTec.Common;

namespace MineVo
{
    /// <summary>
    /// EditStaffWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EditStaffWindow : Window
    {

        private string operate = string.Empty;
        public EditStaffWindow(staff model)
        {
            this.InitializeComponent();

            if (model != null)
            {
                tbName.Text = model.real_name;
                tbSex.Text = model.sex;
                this.operate = "edit";
            }
            else
            {
                this.operate = "add";
            }

        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Stays 0 when no staff record is cached, so the server receives id=0.
            int id = 0;
            string name = tbName.Text.Trim();
            string sex = tbSex.Text.Trim();
            if (LoginUser.modelUser.staffModel != null)
            {
                id = LoginUser.modelUser.staffModel.id;
            }

            string strParam = "operate=" + this.operate + "&user_id=" + LoginUser.modelUser.id.ToString() + "&identity_id=" + LoginUser.modelUser.identity_id.ToString() + "&id=" + id.ToString() + "&name=" + name + "&sex=" + sex;

            Msg model = SymeTec.Common.JsonHelper.JSONToObject<Msg>(XNetRequest.PostUrl(LoginUser.apiurl + "/tools/app_ajax.ashx?action=app_edit_staff", strParam));
            if (model != null)
            {
                // With no cached staff record, a success only shows the message and nothing local
                // is updated.
                if (model.status == 1 && LoginUser.modelUser.staffModel != null)
                {
                    LoginUser.modelUser.staffModel.real_name = name;
                    LoginUser.modelUser.staffModel.sex = sex;
                }
                MessageBox.Show(model.msg, "提示");
            }
            // Closes in every case, even when no reply was parsed.
            Close();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
