/*
 * Lets the logged-in online user change the account's mobile number by confirming an SMS code
 * through the site's submit_ajax.ashx endpoint. A successful code request disables the send button
 * and starts timer, whose ticks count down to endTime and re-enable the button. Save posts the
 * user name, number and code, and closes the window on status 1.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;
using MineVo.SModel;

namespace MineVo
{
    /// <summary>
    /// EditOnlineUserWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EditOnlineUserWindow : Window
    {
        DispatcherTimer timer = null;//计时器
        System.DateTime endTime = new System.DateTime();//截止时间 
        public EditOnlineUserWindow()
        {
            InitializeComponent();
            this.Topmost = true;
            if (LoginUser.modelUser != null)
            {
                this.tbUserName.Text = LoginUser.modelUser.user_name;
                // The stored mobile number is encrypted, so DESEncrypt decrypts it before it is
                // shown for editing.
                this.tbMobile.Text = DESEncrypt.Decrypt(LoginUser.modelUser.mobile);
            }

            this.tbMobile.Focus();
        }

        //发送短信
        private void btnSendSMS_Click(object sender, RoutedEventArgs e)
        {
            string mobile = this.tbMobile.Text.Trim();
            // Sending only requires a non-empty number; the 11-character check happens on save.
            if (mobile == string.Empty) { this.tbMobile.Focus(); return; }

            string uri = LoginUser.apiurl + "/tools/submit_ajax.ashx?action=user_verify_txsmscode&type=login&site=main&mobile=" + mobile;
            string strData = string.Empty;
            string txMsg = XNetRequest.PostUrl(uri, strData);

            Msg msg = JsonHelper.JSONToObject<Msg>(txMsg);
            // A null Msg means the reply could not be read, which is reported as a network or SMS
            // interface problem.
            if (msg != null)
            {
                if (msg.status == 1)
                {
                    this.btnSendSMS.IsEnabled = false;
                    //验证码发送成功，等待60s
                    endTime = System.DateTime.Now.AddMinutes(1);//倒计时结束值，注意，时间可以滚动   
                    //新建一个定时器                  
                    this.timer = new DispatcherTimer();
                    // A new timer is made per successful request. The button stays disabled until
                    // the previous timer stops, so two never run at once.
                    timer.Tick += new EventHandler(TimerStatus);
                    this.timer.Start();
                }
                else
                {
                    MessageBox.Show("发送验证码失败，提示：" + msg.msg);
                    return;
                }
            }
            else
            {
                MessageBox.Show("发送验证码失败，请检查网络连通或短信接口是正确！");
                return;
            }

        }

        //定时器
        public void TimerStatus(object sender, EventArgs e)
        {
            //倒计时 
            TimeSpan span = endTime.Subtract(System.DateTime.Now);

            // Seconds is only the seconds part of the remaining span, which works because endTime
            // is at most one minute ahead. For example, 42.7 s remaining shows 42; once the span
            // drops below zero it yields 0 or less and ends the countdown.
            int second = span.Seconds;
            this.btnSendSMS.Content = "发送验证码(" + second.ToString() + ")";
            if (second <= 0)
            {
                this.btnSendSMS.IsEnabled = true;
                this.timer.Stop();
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string username = this.tbUserName.Text.Trim();
            string mobile = this.tbMobile.Text.Trim();
            string code = this.tbCode.Text.Trim();
            // The number must be exactly 11 characters; its content is not checked for digits.
            if (mobile == string.Empty || mobile.Length!=11) { this.tbMobile.Focus(); return; }
            if (code == string.Empty) { this.tbCode.Focus(); return; }


            // The user name comes from the text box, which starts filled from LoginUser.modelUser.
            string uri = LoginUser.apiurl + "/tools/submit_ajax.ashx?action=x_user_addmobile&site=main&username=" + username + "&mobile=" + mobile + "&code=" + code;
            string strData = string.Empty;
            string txMsg = XNetRequest.PostUrl(uri, strData);

            Msg msg = JsonHelper.JSONToObject<Msg>(txMsg);
            if (msg != null)
            {
                if (msg.status == 1)
                {
                    MessageBox.Show("更改手机号成功！");
                    this.Close();
                }
                else
                {
                    // Any other status shows the server's own msg text and leaves the window open
                    // for another try.
                    MessageBox.Show(msg.msg);
                }
            }
            else
            {
                MessageBox.Show("更改手机号失败！");
            }

        }

        //退出
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
