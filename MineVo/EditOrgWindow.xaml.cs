/*
 * Edits an organization's title and call index. The constructor fills both text boxes from an
 * XNodeItem and keeps its id. Save posts the two values with that id as form data to the
 * app_user_org_update action under LoginUser.apiurl, then closes the window once the request
 * returns. The public result field lets the owner check the outcome after the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SymeTec.Common;
using SymeTec.Model;

namespace MineVo
{
    /// <summary>
    /// EditOrgWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EditOrgWindow : Window
    {
        string action = string.Empty;
        int id = 0;
        public event ChangeTextHandler ChangeTextEvent;
        /// <summary>
        /// Stays 0 on cancel and on a failed or unparsable reply; set to 1 only when the JSON reply
        /// has status 1.
        /// </summary>
        public int result = 0;

        #region 加载控件
        public EditOrgWindow(Window owner,string action,XNodeItem item)
        {
            InitializeComponent();
            Owner = owner;
            this.action = action;
            this.id = item.id;
            tbClass.Text = item.display_name;
            tbCallIndex.Text = item.call_index;

        }
        #endregion

        #region 确定保存
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string classTitle = tbClass.Text.Trim();
            string callIndex = tbCallIndex.Text.Trim();

            // Both fields are checked after trimming, so whitespace-only input counts as empty;
            // focus moves to the empty box and nothing is sent.
            if (classTitle.Equals(""))
            {
                tbClass.Focus();
                return;
            }

            if (callIndex.Equals(""))
            {
                tbCallIndex.Focus();
                return;
            }

            // UrlEncode stops characters such as & or = in the user's text from splitting the form
            // body into extra fields.
            string postData = "txtOrgId=" + id.ToString() + "&txtTitle=" + System.Web.HttpUtility.UrlEncode(classTitle) + "&txtCallIndex=" + System.Web.HttpUtility.UrlEncode(callIndex);
            Msg result = JsonHelper.JSONToObject<Msg>(XNetRequest.PostUrl(LoginUser.apiurl + "/tools/learn_ajax.ashx?action=app_user_org_update", postData));
            if (result!=null && result.status == 1)
            {
                this.result = 1;
            }
            this.Close();
        }
        #endregion
        //取消创建
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 生成一个验证码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCreateCode_Click(object sender, RoutedEventArgs e)
        {
            tbCallIndex.Text = SymeTec.Common.Utils.GetCheckCode(6);
        }
    }
}
