/*
 * Shows a payment QR code for one order and polls the server every three seconds until the order
 * is reported paid. The constructor centres the window, loads the QR image from an address built
 * from qrUrl, and starts a DispatcherTimer whose Tick runs CheckOtherPaymentStatus. When the
 * payment check returns status 1, the QR is hidden. Then, once only, the package renewal request
 * is sent using major_id and days read from the owning BuyWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;

namespace MineVo
{
    /// <summary>
    /// QRWindow.xaml 的交互逻辑
    /// </summary>
    public partial class QRWindow : Window
    {
        /// <summary>
        /// Order number sent with every payment-status poll.
        /// </summary>
        private string order_no = string.Empty;
        private DispatcherTimer timerCheckOtherLogin;
        /// <summary>
        /// Set once the renewal request has been sent, so ticks after payment do not send it again.
        /// </summary>
        private bool result = false;
        public QRWindow(string order_no, string tag, string tip, string qrUrl, Window owner = null)
        {
            InitializeComponent();
            this.Owner = owner;
            this.order_no = order_no;
            var Rect = SystemParameters.WorkArea;
            // Centres the window inside the work area, e.g. a 1920-wide area at Left 0 and a
            // 400-wide window gives Left 760.
            this.Left = (Rect.Width - this.Width) / 2 + Rect.Left;
            this.Top = (Rect.Height - this.Height) / 2 + Rect.Top;

            this.tb1.Text = tag;
            this.tb2.Text = tip;
            this.imageQR.Source = new BitmapImage(new Uri("http://m.shop.example/api/payment/wxnatpay/" + qrUrl));

            this.timerCheckOtherLogin = new DispatcherTimer();
            this.timerCheckOtherLogin.Tick += CheckOtherPaymentStatus;
            // Polls every three seconds. A DispatcherTimer raises Tick on the UI thread, so the
            // handler can change controls directly.
            this.timerCheckOtherLogin.Interval = new TimeSpan(0, 0, 0, 3, 0);
            this.timerCheckOtherLogin.Start();
        }

        public void CheckOtherPaymentStatus(object sender, EventArgs e)
        {
            Msg msg = JsonHelper.JSONToObject<Msg>(XNetRequest.PostUrl(LoginUser.apiurl + "/api/payment/wxnatpay/return_url.aspx", "order_no=" + order_no));
            if (msg != null && msg.status == 1)
            {
                this.imageQR.Visibility = Visibility.Collapsed;
                this.tb3.Visibility = Visibility.Visible;
                if(!result)
                {
                    // Owner must be a BuyWindow: the cast throws for any other window type, and a
                    // null owner fails when major_id is read.
                    BuyWindow win = (BuyWindow)Owner;
                    msg = JsonHelper.JSONToObject<Msg>(XNetRequest.PostUrl(LoginUser.apiurl + "/tools/app_ajax.ashx?action=update_mypackage&user_id=" + LoginUser.modelUser.id.ToString() + "&major_id=" + win.major_id.ToString() + "&days=" + win.days.ToString(), ""));
                    if (msg != null && msg.status == 1)
                    {
                        this.tb4.Text = "已续期" + win.days.ToString() + "天";
                    }
                    else
                        this.tb4.Text = "续期失败，请联系客服！";
                    // Set whether the renewal succeeded or failed, so a failure is shown but never
                    // retried by later ticks.
                    result = true;
                }
            }
        }
    }
}
