/*
 * Lets the signed-in user choose a major and one of its packages, shows the package price, lists
 * the packages already bought, and starts a payment. The constructor centers the window and loads
 * majors, the first major's packages and the user's purchased packages as JSON from the server.
 * The selection handlers store the chosen package's price, its days and a subject text made from
 * the major name plus the package title. The payment button sends these values to create an order,
 * requests a payment QR code for that order number, and opens QRWindow modally.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;

namespace MineVo
{
    /// <summary>
    /// BuyWindow.xaml 的交互逻辑
    /// </summary>
    public partial class BuyWindow : Window
    {
        /// <summary>
        /// Subject text: the major's display_name followed by the package title. It is sent as
        /// pay_subject and shown in the QR dialog.
        /// </summary>
        private string sCurTip = string.Empty;
        /// <summary>
        /// Price of the selected package. It stays 0 until both a major and a package are selected,
        /// so the label then reads a zero amount.
        /// </summary>
        private decimal dCurTotal = 0;
        /// <summary>
        /// Set from the current major each time the package list is reloaded.
        /// </summary>
        public int major_id = 0;
        /// <summary>
        /// total_days of the selected package. It is kept here but never read in this window.
        /// </summary>
        public int days = 0;
        public BuyWindow(Window owner = null)
        {
            InitializeComponent();

            this.Owner = owner;
            // Centers within the work area rather than the full screen. For example, a work area
            // 1920 wide at Left 0 with an 800-wide window gives Left = 560.
            var Rect = SystemParameters.WorkArea;
            this.Left = (Rect.Width - this.Width) / 2 + Rect.Left;
            this.Top = (Rect.Height - this.Height) / 2 + Rect.Top;

            List<XNodeItem> majorlist = JsonHelper.JSONToObject<List<XNodeItem>>(XNetRequest.PostUrl(LoginUser.apiurl + "/tools/app_ajax.ashx?action=majorlist&identity_id=1", ""));
            this.cbMajorList.ItemsSource = majorlist;
            // Selecting index 0 makes the first major current, so its packages can be requested
            // right below.
            this.cbMajorList.SelectedIndex = 0;

            XNodeItem major = (XNodeItem)this.cbMajorList.SelectedItem;
            this.major_id = major.id;
            List<user_package> packageList = JsonHelper.JSONToObject<List<user_package>>(XNetRequest.PostUrl(LoginUser.apiurl + "/tools/app_ajax.ashx?action=packagelist&major_id=" + this.major_id.ToString(), ""));
            this.lbPackageList.ItemsSource = packageList;
            this.lbPackageList.SelectedIndex = 0;

            // Packages the user has already bought. They are only displayed, and selection and
            // payment never use them.
            List<learn_order_major> mypackageList = JsonHelper.JSONToObject<List<learn_order_major>>(XNetRequest.PostUrl(LoginUser.apiurl + "/tools/app_ajax.ashx?action=mypackagelist&identity_id=1&user_id=" + LoginUser.modelUser.id.ToString(), ""));
            this.lbMyPackageList.ItemsSource = mypackageList;

            // Both selections are needed to build the price, days and subject. Otherwise the
            // earlier values, here the field defaults, remain.
            if (this.lbPackageList.SelectedItem != null && this.cbMajorList.SelectedItem != null)
            {
                this.dCurTotal = ((user_package)this.lbPackageList.SelectedItem).sell_price;
                this.days = ((user_package)this.lbPackageList.SelectedItem).total_days;
                this.sCurTip = ((XNodeItem)this.cbMajorList.SelectedItem).display_name + ((user_package)this.lbPackageList.SelectedItem).title;
            }
            // Shown as 金额：¥{price}元. The same text is passed on to QRWindow as the amount.
            this.tbCurTotal.Text = "金额：¥" + this.dCurTotal.ToString() + "元";
        }

        /// <summary>
        /// Runs on a major selection change. It reloads that major's packages, selects the first
        /// one and recomputes the price like the constructor does.
        /// </summary>
        private void cbMajorList_Click(object sender, SelectionChangedEventArgs e)
        {
            XNodeItem major = (XNodeItem)this.cbMajorList.SelectedItem;
            this.major_id = major.id;
            List<user_package> packageList = JsonHelper.JSONToObject<List<user_package>>(XNetRequest.PostUrl(LoginUser.apiurl + "/tools/app_ajax.ashx?action=packagelist&major_id=" + this.major_id.ToString(), ""));
            this.lbPackageList.ItemsSource = packageList;
            this.lbPackageList.SelectedIndex = 0;

            if (this.lbPackageList.SelectedItem != null && this.cbMajorList.SelectedItem != null)
            {
                this.dCurTotal = ((user_package)this.lbPackageList.SelectedItem).sell_price;
                this.days = ((user_package)this.lbPackageList.SelectedItem).total_days;
                this.sCurTip = ((XNodeItem)this.cbMajorList.SelectedItem).display_name + ((user_package)this.lbPackageList.SelectedItem).title;
            }
            this.tbCurTotal.Text = "金额：¥" + this.dCurTotal.ToString() + "元";
        }

        /// <summary>
        /// Recomputes price, days and subject from whatever package is selected when the mouse
        /// button event fires.
        /// </summary>
        private void lbPackageList_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.lbPackageList.SelectedItem != null && this.cbMajorList.SelectedItem != null)
            {
                this.dCurTotal = ((user_package)this.lbPackageList.SelectedItem).sell_price;
                this.days = ((user_package)this.lbPackageList.SelectedItem).total_days;
                this.sCurTip = ((XNodeItem)this.cbMajorList.SelectedItem).display_name + ((user_package)this.lbPackageList.SelectedItem).title;
            }
            this.tbCurTotal.Text = "金额：¥" + this.dCurTotal.ToString() + "元";
        }

        /// <summary>
        /// Two requests run in sequence. The first creates an order for the user and amount, and
        /// its tag is the order number. Only when that status is 1 is the QR request sent;
        /// otherwise msgstr still holds the order reply, which is parsed again below.
        /// </summary>
        private void btnPayment_Click(object sender, RoutedEventArgs e)
        {
            string msgstr = XNetRequest.PostUrl(LoginUser.apiurl + "/tools/submit_ajax.ashx?site=app&action=user_buy_pay&payment_id=8", "user_name=" + LoginUser.modelUser.user_name + "&order_amount=" + this.dCurTotal.ToString());
            Msg msg = JsonHelper.JSONToObject<Msg>(msgstr);
            // A result equal to default(Msg) is treated as an unreachable or unreadable reply.
            if (msg == default(Msg))
            {
                System.Windows.MessageBox.Show("远程生成订单失败，请检查网络！", "错误提示");
                return;
            }
            string order_no = msg.tag;
            if (msg.status == 1)
            {
                msgstr = XNetRequest.PostUrl(LoginUser.apiurl + "/api/payment/wxnatpay/ajax.ashx", "pay_subject=" + this.sCurTip + "&pay_user_name=" + LoginUser.modelUser.user_name + "&pay_order_no=" + order_no + "&pay_order_amount=" + this.dCurTotal.ToString());
            }
            msg = JsonHelper.JSONToObject<Msg>(msgstr);
            if (msg == default(Msg))
            {
                System.Windows.MessageBox.Show("远程生成付款二维码失败，请检查网络！", "错误提示");
                return;
            }
            // The tag from the second reply is handed to QRWindow together with the order number,
            // amount text, subject and this window.
            string tag = msg.tag;
            if (msg.status == 1)
            {
                BuyWindow window = (BuyWindow)Window.GetWindow(this);
                QRWindow dlg = new QRWindow(order_no, this.tbCurTotal.Text, this.sCurTip, tag, window);
                // The QR dialog becomes the application's MainWindow before it is shown modally.
                System.Windows.Application.Current.MainWindow = dlg;
                dlg.ShowDialog();
            }
        }

        private void btnAgreement_Click(object sender, RoutedEventArgs e)
        {
            // Opens the agreement page with the system's default handler.
            System.Diagnostics.Process.Start("http://www.shop.example/agreement.html");
        }
    }
}
