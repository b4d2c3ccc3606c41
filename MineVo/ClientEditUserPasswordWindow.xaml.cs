/*
 * Lets the logged-in user change their password. The window fills the desktop work area. The save
 * handler checks the typed current password against LoginUser.stuModel.password and requires a
 * non-empty new password that matches its confirmation. It then stores the new password through
 * learn_users.UpdateField and returns to ClientSelectWindow. Cancel returns there without changing
 * anything.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SymeTec.Model;
using MineVo.UI;
using SymeTec.Common;
using System.Net.NetworkInformation;

namespace MineVo
{
    public partial class ClientEditUserPasswordWindow : Window
    {
        public ClientEditUserPasswordWindow()
        {
            InitializeComponent();

            // Sizing to WorkArea instead of the full screen keeps the window clear of the taskbar,
            // and placing it at 0,0 makes it cover exactly that area.
            System.Windows.Rect rect = System.Windows.SystemParameters.WorkArea; //获取工作区大小
            this.Left = 0;
            this.Top = 0;
            this.Width = rect.Width;
            this.Height = rect.Height;
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // All three inputs are trimmed, so an entry of only spaces counts as empty, and
                // leading or trailing spaces never reach the comparison or the stored value.
                string password = tbPassword.Password.Trim();
                string newpassword = tbNewPassword.Password.Trim();
                string newpassword_confirm = tbNewPasswordConfirm.Password.Trim();
                if (password == string.Empty)
                {
                    XMessageBox.Show("请输入当前密码！", "提示");
                    tbPassword.Focus();
                    return;
                }
                // Checks run in field order, and each failure focuses the offending box and
                // returns, so only the first problem is reported.
                if(password!=LoginUser.stuModel.password)
                {
                    XMessageBox.Show("当前密码错误，请重新输入！", "提示");
                    tbPassword.Focus();
                    return;
                }
                if (newpassword == string.Empty)
                {
                    XMessageBox.Show("新密码为空，请输入新密码！", "提示");
                    tbNewPassword.Focus();
                    return;
                }
                if (newpassword_confirm == string.Empty)
                {
                    XMessageBox.Show("确认密码为空，请输入确认密码！", "提示");
                    tbNewPasswordConfirm.Focus();
                    return;
                }
                if (newpassword != newpassword_confirm)
                {
                    XMessageBox.Show("新密码与确认密码不一致！", "提示");
                    tbNewPasswordConfirm.Focus();
                    return;
                }

                // UpdateField receives a SQL assignment fragment. The new password is passed
                // through MySqlHelper.EscapeString before being quoted, and a result above zero
                // counts as success.
                if (new MineVo.BLL.learn_users("spt_").UpdateField(LoginUser.stuModel.id, "password='"+ MySql.Data.MySqlClient.MySqlHelper.EscapeString(newpassword)+"'") > 0)
                {
                    // Updating the cached model keeps later current-password checks in this
                    // session in step with the value just written.
                    LoginUser.stuModel.password = newpassword;
                    ClientSelectWindow wnd = new ClientSelectWindow();
                    wnd.Show();
                    this.Close();
                }
                else
                {
                    XMessageBox.Show("修改密码失败！", "提示");
                }

            }
            catch (Exception ex)
            {
                // Any exception from the checks or the update is shown as a message, and the
                // window stays open.
                XMessageBox.Show(ex.Message, "提示");
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ClientSelectWindow wnd = new ClientSelectWindow();
            wnd.Show();
            this.Close();
        }
    }
}
