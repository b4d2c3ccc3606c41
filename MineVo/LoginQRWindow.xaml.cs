/*
 * Drives a QR-code login. The constructor and btnRefreshQR_Click request a QR code from the server
 * and start a two-second DispatcherTimer that calls CheckQRStatus. Each poll posts the state and
 * end time taken from msg and stores the reply in msg1. When msg1.status is 1, the timer stops and
 * two BackgroundWorkers start: one loads data through DataLoadHelper, and OnlineWorker writes
 * license.json, fills LoginUser and prepares the local database. OnlineWorker_Completed then loads
 * the online question and test tables, opens IndexWindow and closes this window, while
 * btnLogin_Click switches to LoginWindow instead.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;
using MineVo.Common;
using MineVo.SModel;

namespace MineVo
{
    /// <summary>
    /// LoginQRWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginQRWindow : Window
    {
        bool result;
        string userMac = string.Empty;
        string appversion = string.Empty;
        /// <summary>
        /// Reply to the QR request: with status 1, tag holds the QR image URI, and tag1 and tag2
        /// are sent back as state and end_time on every poll.
        /// </summary>
        Msg msg = new Msg();
        /// <summary>
        /// Latest poll reply. OnlineWorker_DoWork reads it on the worker thread and saves it, with
        /// a status text and an encrypted MAC address, to license.json.
        /// </summary>
        Msg msg1 = new Msg();
        Msg msg2 = new Msg();
        private IndexWindow indexWindow;
        private System.Windows.Threading.DispatcherTimer timerCheckOtherLogin; // 定时检查扫码登录状态 by 20221115
        public LoginQRWindow()
        {
            InitializeComponent();
            userMac = XNetRequest.GetMACAddress();
            appversion = LoginUser.cur_version;
            Title += "（V" + LoginUser.cur_version + "）";

            // Called before the QR request. Window_Closed calls DataLoadHelper.RestoreMysqlService
            // whenever this window closes.
            DataLoadHelper.PrepareForLogin(); // by 20230522

            // The MAC address and version go in the query string, and the POST body is empty.
            string returnValue = XNetRequest.PostUrl(LoginUser.apiurl + "/api/oauth/weixinqrforapp/ajax.ashx?usermac=" + userMac + "&appversion=" + appversion, "");

            msg = JsonHelper.JSONToObject<Msg>(returnValue);
            if (msg != null)
            {
                if (msg.status == 1)
                {
                    imageQR.Source = new BitmapImage(new Uri(msg.tag));
                }

                // by 20221115 启动扫码自动登录
                timerCheckOtherLogin = new System.Windows.Threading.DispatcherTimer();
                timerCheckOtherLogin.Tick += new EventHandler(CheckQRStatus);
                // The arguments are days, hours, minutes, seconds and milliseconds, so the status
                // is polled every two seconds.
                timerCheckOtherLogin.Interval = new TimeSpan(0, 0, 0, 2, 0);
                timerCheckOtherLogin.Start();
            }
            else
            {
                // With no parsable reply the timer is not created here; btnRefreshQR_Click creates
                // it once a later request parses.
                imageQR.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/weixinQR_error.png"));
            }
        }

        #region 扫码登录
        /// <summary>
        /// Runs on the UI thread through DispatcherTimer, so the blocking PostUrl call pauses the
        /// window for the length of each request. Skips the poll while msg is null, which happens
        /// after a refresh whose response did not parse.
        /// </summary>
        public void CheckQRStatus(object sender, EventArgs e)
        {
            if (msg == null)
            {
                return;
            }
            string pams = "state=" + msg.tag1 + "&end_time=" + msg.tag2;
            string returnValue = XNetRequest.PostUrl(LoginUser.apiurl + "/api/oauth/weixinqrforapp/return_url.aspx", pams);

            // A reply that does not parse, or any status other than 1 or 2, leaves the image
            // unchanged, and the timer keeps polling.
            msg1 = JsonHelper.JSONToObject<Msg>(returnValue);
            if (msg1 != null)
            {
                if (msg1.status == 1)
                {
                    imageQR.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/weixinQR_success.png"));

                    // by 20220927
                    timerCheckOtherLogin.Stop();

                    // The timer was stopped first so that later ticks cannot start a second pair
                    // of workers. MySQLWorker uses handlers from DataLoadHelper and OnlineWorker
                    // uses this window's handlers; both start together and neither waits for the
                    // other.
                    BackgroundWorker MySQLWorker = new BackgroundWorker();
                    MySQLWorker.WorkerReportsProgress = true;
                    MySQLWorker.WorkerSupportsCancellation = true;
                    MySQLWorker.DoWork += new DoWorkEventHandler(DataLoadHelper.MySQLWorker_DoWork);
                    MySQLWorker.ProgressChanged += new ProgressChangedEventHandler(DataLoadHelper.MySQLWorker_ProgressChanged);
                    MySQLWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DataLoadHelper.MySQLWorker_Completed);
                    MySQLWorker.RunWorkerAsync();

                    BackgroundWorker OnlineWorker = new BackgroundWorker();
                    OnlineWorker.WorkerReportsProgress = true;
                    OnlineWorker.WorkerSupportsCancellation = true;
                    OnlineWorker.DoWork += new DoWorkEventHandler(OnlineWorker_DoWork);
                    OnlineWorker.ProgressChanged += new ProgressChangedEventHandler(OnlineWorker_ProgressChanged);
                    OnlineWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnlineWorker_Completed);
                    OnlineWorker.RunWorkerAsync();
                }
                else if (msg1.status == 2)
                {
                    // Status 2 shows the timeout image but does not stop the timer, so polling
                    // goes on with the same msg until a refresh replaces it.
                    imageQR.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/weixinQR_timeout.png"));
                }
            }
        }
        /// <summary>
        /// Runs on the worker thread, so it changes LoginUser and files but no controls. Status
        /// texts reach txtTip through ReportProgress, whose handler runs on the UI thread.
        /// </summary>
        private void OnlineWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            if (msg1.status == 1)
            {
                // 0 离线 1 在线
                LoginUser.sysUserType = XNetEnums.LearnUserTypeEnum.Online;

                msg1.status_text = "在线登录";
                msg1.client_mac = DESEncrypt.Encrypt(XNetRequest.GetMACAddress());
                string licenseCont = JsonHelper.ObjectToJSON(msg1);
                // CreateText overwrites any existing license.json in the current directory.
                System.IO.StreamWriter sw = System.IO.File.CreateText(System.Environment.CurrentDirectory + "\\license.json");
                sw.WriteLine(licenseCont);
                sw.Flush();
                sw.Close();

                worker.ReportProgress(0, "验证用户成功！");


                LoginUser.username = msg1.modelUser.user_name;
                LoginUser.password = "";
                LoginUser.modelUser = msg1.modelUser;
                LoginUser.listOrderMajor = msg1.listOrderMajor;

                // 解压数据数据库
                if (!System.IO.File.Exists(LoginUser.root_path + LoginUser.localdb))
                {
                    // The bundled AppData.zip is extracted only when the local database file under
                    // LoginUser.root_path is missing, so an existing database is kept.
                    string zipFile = System.Environment.CurrentDirectory + "\\AppData\\AppData.zip";
                    string desZipDir = LoginUser.root_path + @"\MineVoUserData\AppData\";
                    ICSharpCode.SharpZipLib.Zip.FastZip fz = new ICSharpCode.SharpZipLib.Zip.FastZip();
                    fz.ExtractZip(zipFile, desZipDir, "");
                }

                worker.ReportProgress(0, "初始化数据完成！");

                // 数据刷新状态变更
                DataLoadHelper.UserInfoProc(worker);

                // Becomes e.Result, which OnlineWorker_Completed shows in txtTip.
                e.Result = "登录成功！正在初始化数据...";
            }
            else
            {
                // Cancel makes OnlineWorker_Completed skip all its steps, so the window stays open
                // showing the failure text.
                e.Cancel = true;
                worker.ReportProgress(0, "验证用户失败！");
            }
        }
        private void OnlineWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            txtTip.Text = e.UserState.ToString();
        }
        private void OnlineWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread. An exception thrown in DoWork arrives as e.Error and also
            // leaves this window open.
            if (!e.Cancelled && e.Error == null)
            {
                txtTip.Text = e.Result.ToString();


                LoginUser.danxuanOnlineDT = DataLoadHelper.GetOnlineQuestionData("danxuan");
                LoginUser.duoxuanOnlineDT = DataLoadHelper.GetOnlineQuestionData("duoxuan");
                LoginUser.panduanOnlineDT = DataLoadHelper.GetOnlineQuestionData("panduan");
                LoginUser.jiexiOnlineDT = DataLoadHelper.GetOnlineQuestionData("jiexi");
                LoginUser.testOnlineDT = DataLoadHelper.GetOnlineTestData();

                IndexWindow winIndex = new IndexWindow();
                // IndexWindow becomes the application's main window before Close runs at the end,
                // so it is the main window once this one is gone.
                Application.Current.MainWindow = winIndex;
                winIndex.Show();

                // 检测是否正常关闭
                BackgroundWorker bwLog = new BackgroundWorker();
                // The log upload starts after IndexWindow is shown, and this window closes without
                // waiting for it to finish.
                bwLog.WorkerReportsProgress = true;
                bwLog.WorkerSupportsCancellation = true;
                bwLog.DoWork += new DoWorkEventHandler(DataLoadHelper.UploadLogWorker_DoWork);
                bwLog.ProgressChanged += new ProgressChangedEventHandler(DataLoadHelper.UploadLogWorker_ProgressChanged);
                bwLog.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DataLoadHelper.UploadLogWorker_Completed);
                bwLog.RunWorkerAsync();

                Close();
                
            }
        }
        #endregion

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            // The timer exists only if a QR request parsed, hence the null check. Stopping it ends
            // polling once this window is gone.
            if (timerCheckOtherLogin != null)
            {
                timerCheckOtherLogin.Stop();
            }
            LoginWindow winLogin = new LoginWindow();
            winLogin.Show();
            this.Close();
        }

        private void btnRefreshQR_Click(object sender, RoutedEventArgs e)
        {
            string returnValue = XNetRequest.PostUrl(LoginUser.apiurl + "/api/oauth/weixinqrforapp/ajax.ashx?usermac=" + userMac + "&appversion=" + appversion, "");

            msg = JsonHelper.JSONToObject<Msg>(returnValue);
            if (msg != null)
            {
                if (msg.status == 1)
                {
                    imageQR.Source = new BitmapImage(new Uri(msg.tag));
                }
                // The timer is created only once. A refresh after success or timeout restarts the
                // existing timer, which then polls with the new msg.
                if (timerCheckOtherLogin == null)
                {
                    timerCheckOtherLogin = new System.Windows.Threading.DispatcherTimer();
                    timerCheckOtherLogin.Tick += new EventHandler(CheckQRStatus);
                    timerCheckOtherLogin.Interval = new TimeSpan(0, 0, 0, 2, 0);
                }
                timerCheckOtherLogin.Start();
            }
            else
            {
                imageQR.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/weixinQR_error.png"));
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on every close: after a successful login, after switching to LoginWindow, or when
        /// the user closes the window.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            DataLoadHelper.RestoreMysqlService();
        }
    }
}
