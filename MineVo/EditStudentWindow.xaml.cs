/*
 * Posts the entered student name and sex to the app_edit_student action in add or edit mode. On
 * success it replaces the shared LoginUser.modelUser.studentModel with the record the server
 * returns in the reply's tag.
 */
using System;
using System.Windows;
using SymeTec.Model;
using SymeTec.Common;

namespace MineVo
{
    /// <summary>
    /// EditStudentWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EditStudentWindow : Window
    {

        private string operate = string.Empty;
        public EditStudentWindow(learn_test_student model)
        {
            this.InitializeComponent();

            if (model != null)
            {
                txtName.Text = model.name;
                txtSex.Text = model.sex;
                this.operate = "edit";
            }
            else
            {
                this.operate = "add";
            }

        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Stays 0 when no student record is cached yet, as on a first add.
            int id = 0;
            string name=txtName.Text.Trim();
            string sex = txtSex.Text.Trim();

            // Any exception from the request, the parsing or the update below is shown in a
            // message box, and the window still closes afterwards.
            try
            {
                if (LoginUser.modelUser.studentModel != null)
                {
                    id = LoginUser.modelUser.studentModel.id;
                }

                string strParam = "operate=" + this.operate + "&user_id=" + LoginUser.modelUser.id.ToString() + "&identity_id=" + LoginUser.modelUser.identity_id.ToString() + "&id=" + id.ToString()+ "&name=" + name +"&sex="+ sex;

                Msg model = SymeTec.Common.JsonHelper.JSONToObject<Msg>(XNetRequest.PostUrl(LoginUser.apiurl + "/tools/app_ajax.ashx?action=app_edit_student", strParam));
                if (model != null)
                {
                    if (model.status == 1)
                    {
                        // The cached record is rebuilt from the server's tag JSON. Its name and
                        // sex are then overwritten with the values just typed, so the dialog's
                        // input wins over the returned fields.
                        LoginUser.modelUser.studentModel = SymeTec.Common.JsonHelper.JSONToObject<learn_test_student>(model.tag);
                        LoginUser.modelUser.studentModel.name = name;
                        LoginUser.modelUser.studentModel.sex = sex;
                    }
                    MessageBox.Show(model.msg, "提示");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示");
            }
            Close();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
