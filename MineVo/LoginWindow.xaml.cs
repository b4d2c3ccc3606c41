/*
 * Runs the login screen for two editions: a LAN edition that checks users against a MySQL-backed
 * server, and an online edition that posts credentials to a web API and can fall back to a cached
 * license file when offline. The login button checks the inputs, records the edition in LoginUser,
 * and starts two BackgroundWorkers: a DataLoadHelper MySQL worker and the edition's own login
 * worker. Each login worker reports progress text to txtTip and puts a result message in e.Result
 * on success. Its Completed handler then opens IndexWindow, saves the login name to User.config
 * and closes this window. Closing always calls DataLoadHelper.RestoreMysqlService.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Media.Animation;
using MineVo.BLL;
using MineVo.Common;
using SymeTec.Common;
using MineVo.SModel;
using MineVo.WinForms;
using MineVo.DBUtility;
using static SymeTec.Common.XNetEnums;
using SymeTec.Model;
using MaterialDesignThemes.Wpf;
namespace MineVo
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : System.Windows.Window
    {
        /// <summary>
        /// Runs for a call with no arguments. It fills the window from User.config, whose expected
        /// shape is SysConfig/LoginType plus a SysConfig/SavedLoginNames element with one child per
        /// remembered name.
        /// </summary>
        public LoginWindow()
        {
            InitializeComponent();
            // Appends the running version to the title, e.g. "Login" becomes "Login（V2.1）" when
            // cur_version is "2.1".
            this.Title = this.Title + "（V" + LoginUser.cur_version + "）";
            DataLoadHelper.PrepareForLogin();
            #region 加载本机登录过的用户名
            string filePath = LoginUser.root_path + "\\MineVoUserData\\User.config";
            if (System.IO.File.Exists(filePath))
            {
                XmlDocument doc;
                List<string> arrayList = new List<string>();
                doc = new XmlDocument();
                try
                {
                    // A file that fails to parse is deleted and the constructor returns at once,
                    // so the name list stays empty and the remaining setup is skipped.
                    doc.Load(filePath);
                }
                catch (Exception)
                {
                    System.IO.File.Delete(filePath);
                    return;
                }
                XmlNode loginType = doc.SelectSingleNode("SysConfig").SelectSingleNode("LoginType");
                if (loginType != null)
                {
                    // Selects every ComboBoxItem whose Tag text equals the saved LoginType. If
                    // none matches, the selection is left unchanged.
                    for (int i = 0; i < this.txtUserType.Items.Count; i++)
                    {
                        if (((ComboBoxItem)this.txtUserType.Items[i]).Tag.ToString() == loginType.InnerText)
                        {
                            ((ComboBoxItem)this.txtUserType.Items[i]).IsSelected = true;
                        }
                    }
                }

                // Child order is kept, so the most recently used name comes first. SaveLoginName
                // keeps that order by prepending.
                XmlNodeList loginNodeList = doc.SelectSingleNode("SysConfig/SavedLoginNames").ChildNodes;
                for (int i = 0; i < loginNodeList.Count; i++)
                {
                    arrayList.Add(loginNodeList[i].InnerText);
                }
                // The combo box holds this List<string> itself, and DeleteButton_Click later casts
                // ItemsSource back to List<string>.
                this.txtUserName.ItemsSource = arrayList;
            }
            #endregion
            // Disables the type box, so the user keeps whatever type was preselected from XAML or
            // from the saved LoginType.
            this.txtUserType.IsEnabled = false;
        }

        /// <summary>
        /// Because the other constructor takes no parameters, C# picks it for a call with no
        /// arguments. This one runs only when an owner is passed explicitly, and it only sets the
        /// owner, with no title change, config loading or DataLoadHelper preparation.
        /// </summary>
        public LoginWindow(Window owner = null)
        {
            InitializeComponent();
            this.Owner = owner;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Runs on every close, including the close after a successful login and the switch to
            // the QR window.
            DataLoadHelper.RestoreMysqlService();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by pressing the left button anywhere on it.
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        /// <summary>
        /// These fields are filled on the UI thread before any worker starts, and the workers then
        /// read them from background threads.
        /// </summary>
        private string userType = string.Empty;
        private string userName = string.Empty;
        private string userPwd = string.Empty;
        private users userModel = new users();
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If nothing is selected, SelectedItem is null and reading Tag throws. The catch
                // below then shows the exception message.
                userType = ((ComboBoxItem)txtUserType.SelectedItem).Tag.ToString();
                userName = txtUserName.Text.Trim();
                // The password is trimmed as well, so leading and trailing spaces never reach the
                // server or the license comparison.
                userPwd = txtPassword.Password.Trim();
                // Inputs are checked in a fixed order: type, then name, then password. Only the
                // first missing one gets focus and a hint in txtTip.
                if (userType == string.Empty)
                {
                    txtUserType.Focus();
                    txtTip.Text = "请选择用户类型";
                    return;
                }
                else if (userName.Equals(""))
                {
                    txtUserName.Focus();
                    txtTip.Text = "请输入用户名";
                    return;
                }
                else if (userPwd.Equals(""))
                {
                    txtPassword.Focus();
                    txtTip.Text = "请输入密码";
                    return;
                }
                else
                {
                    // A Tag other than "lan" or "online" matches no case, and the click does
                    // nothing.
                    switch (userType)
                    {
                        case "lan":
                            LoginUser.sysUserType = LearnUserTypeEnum.Major;//专业版
                            LoginUser.sysDataSource = LearnDataSourceEnum.MySQL;
                            System.ComponentModel.BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                            worker.DoWork += new DoWorkEventHandler(DataLoadHelper.MySQLWorker_DoWork);//主线程中开启后台线程，后台线程中调用异步方法
                            worker.ProgressChanged += new ProgressChangedEventHandler(DataLoadHelper.MySQLWorker_ProgressChanged);
                            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DataLoadHelper.MySQLWorker_Completed);
                            // The MySQL worker and the LAN login worker run at the same time.
                            // Nothing in this code orders or waits for one against the other.
                            worker.RunWorkerAsync();
                            BackgroundWorker lanWorker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                            lanWorker.DoWork += new DoWorkEventHandler(Worker_DoWork);//主线程中开启后台线程，后台线程中调用异步方法
                            lanWorker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
                            lanWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_Completed);
                            lanWorker.RunWorkerAsync();
                            break;
                        case "online":
                            LoginUser.sysUserType = LearnUserTypeEnum.Open;//开放版
                            LoginUser.sysDataSource = LearnDataSourceEnum.SQLite;
                            System.ComponentModel.BackgroundWorker mysqlWorker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                            mysqlWorker.DoWork += new DoWorkEventHandler(DataLoadHelper.MySQLWorker_DoWork);//主线程中开启后台线程，后台线程中调用异步方法
                            mysqlWorker.ProgressChanged += new ProgressChangedEventHandler(DataLoadHelper.MySQLWorker_ProgressChanged);
                            mysqlWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DataLoadHelper.MySQLWorker_Completed);
                            // The online edition also starts the MySQL worker, even though it sets
                            // the data source to SQLite.
                            mysqlWorker.RunWorkerAsync();
                            BackgroundWorker onlineWorker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                            onlineWorker.DoWork += new DoWorkEventHandler(OnlineWorker_DoWork);//主线程中开启后台线程，后台线程中调用异步方法
                            onlineWorker.ProgressChanged += new ProgressChangedEventHandler(OnlineWorker_ProgressChanged);
                            onlineWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnlineWorker_Completed);
                            onlineWorker.RunWorkerAsync();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }




        #region 校园版
        /// <summary>
        /// Runs on a worker thread and checks LAN credentials. Each failure sets e.Cancel and
        /// reports a reason, and that reason stays in txtTip because Worker_Completed does nothing
        /// when the run was cancelled.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
            SModel.learn_users adminModel = new SModel.learn_users();

            worker.ReportProgress(0, "正在验证服务器...");
            // The server address comes from LoginUser.lanip. If it cannot be reached, the run is
            // cancelled before any database call.
            if (!XNetRequest.CheckIPVisit(LoginUser.lanip))//服务器不存在或离线
            {
                e.Cancel = true;
                worker.ReportProgress(0, "连接服务器失败！");
                return;
            }
            try
            {
                worker.ReportProgress(0, "正在验证用户...");
                // A null result means no matching user and password, as the else branch shows.
                adminModel = new BLL.learn_users("spt_").GetModel(userName, userPwd, false);
                if (adminModel != null)
                {
                    // The major fields are copied before the identity check, so a rejected user
                    // still leaves them set in LoginUser.
                    LoginUser.cur_major_id = adminModel.default_major_id;
                    LoginUser.cur_major_title = adminModel.default_major_title;
                    LoginUser.cur_major_callindex = adminModel.default_major_callindex;
                    // Only identity ids 1 and 2 get past this check.
                    if (adminModel.identity_id >= 3)//不是老师或学生登录
                    {
                        e.Cancel = true;
                        worker.ReportProgress(0, "验证用户失败：仅支持教师或学生用户登录！");
                        return;
                    }
                }
                else//不存在
                {
                    e.Cancel = true;
                    worker.ReportProgress(0, "用户不存在或密码错误！");
                    return;
                }
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                worker.ReportProgress(0, "验证用户失败！");
                // This message box is shown from the worker thread, not through ReportProgress.
                MessageBox.Show(ex.Message);
                return;
            }
            if (adminModel != null)//验证用户成功
            {
                worker.ReportProgress(0, "验证用户成功！");
                LoginUser.username = userName;
                LoginUser.password = userPwd;
                LoginUser.stuModel = adminModel;

               //获取服务器端的产品授权信息
                BLL.learn_cache cacheBll = new BLL.learn_cache("spt_");
                SModel.learn_cache cacheModel = new SModel.learn_cache();
                // Reads the cached "license" entry. The ordered majors list is replaced only when
                // the JSON parses with status 1; otherwise the previous LoginUser.listOrderMajor
                // stays.
                cacheModel = cacheBll.GetModel("license");
                if (cacheModel != null)
                {
                    Msg jsonObj = JsonHelper.JSONToObject<Msg>(cacheModel.content);
                    if (jsonObj.status == 1)
                    {
                        LoginUser.listOrderMajor = jsonObj.listOrderMajor;
                    }
                }

                if (LoginUser.stuModel != null)
                {
                    // Maps identity 1 to student and 2 to teacher. No other id reaches this point.
                    if (LoginUser.stuModel.identity_id == 1)
                    {
                        LoginUser.sysUseIdentity = LearnUserIdentityEnum.Stu;
                    }
                    if (LoginUser.stuModel.identity_id == 2)
                    {
                        LoginUser.sysUseIdentity = LearnUserIdentityEnum.Tea;
                    }
                    if (LoginUser.stuModel.identity_id == 3)
                    {
                        LoginUser.sysUseIdentity = LearnUserIdentityEnum.Stu;
                    }
                    //检查用户目录
                    worker.ReportProgress(0, "正在创建用户目录...");
                    DataLoadHelper.InitUserPath();


                    worker.ReportProgress(0, "正在加载数据...");
                    // Stores the enum name as a string, which is the question type the main screen
                    // opens first.
                    LoginUser.cur_tx = StemTypeEnum.danxuan.ToString();//加载界面首次进入的题型
                    #region 加载分类

                    worker.ReportProgress(0, "正在加载专业数据...");
                    // All three loads run on the worker thread before the result is set, so the
                    // data is ready when IndexWindow is created.
                    LoginUser.cur_category_id_list = DataLoadHelper.GetFirstLevelCategoryIdList(LoginUser.cur_major_id);
                    LoginUser.listCategory = DataLoadHelper.DownCategoryData(LoginUser.cur_major_id, false);
                    LoginUser.listBook = DataLoadHelper.GetBookList();
                    #endregion
                }
                // Worker_Completed reads this message and shows it. It is only set on the success
                // path, so the Completed handler must not read Result after a cancellation.
                e.Result = "登录成功！";
            }
            else//验证用户失败
            {
                e.Cancel = true;
                worker.ReportProgress(0, "验证用户失败！");
            }
        }


        //进度条消息
        private void Worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // ProgressChanged is raised on the UI thread, so txtTip can be set directly. Every
            // ReportProgress call here passes a string as UserState.
            txtTip.Text = e.UserState.ToString();
        }

        //完成时触发
        private void Worker_Completed(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Reading e.Result after a cancellation or error would throw, hence this guard. On
            // failure the window stays open showing the last progress message.
            if (!e.Cancelled && e.Error == null)
            {
                txtTip.Text = e.Result.ToString();
                IndexWindow indexWin = new IndexWindow();
                // IndexWindow becomes Application.Current.MainWindow before this window closes, so
                // MainWindow refers to the index window afterwards.
                System.Windows.Application.Current.MainWindow = indexWin;
                indexWin.Show();
                SaveLoginName(this.userType, this.userName);
                this.Close();
            }
        }

        #endregion

        #region 量化通版
        /// <summary>
        /// Runs on a worker thread. If the web host answers, it logs in through the API and caches
        /// the reply as license.json. If not, it checks the credentials against that cached file
        /// instead.
        /// </summary>
        private void OnlineWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Msg jsonObj = new Msg();
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
            try
            {
                worker.ReportProgress(0, "正在获取MAC...");
                string mac = XNetRequest.GetMACAddress();
                worker.ReportProgress(0, "正在连接服务器...");
                if (!XNetRequest.CheckUrlVisit("www.quizvendor.example"))//服务器不存在或离线
                {
                    worker.ReportProgress(0, "连接服务器失败！");
                    /*--离线登录--*/
                    worker.ReportProgress(0, "转入离线登录！");

                    // A missing or malformed license.json throws here and ends up in the catch
                    // below, which cancels the run.
                    jsonObj = JsonHelper.JSONToObject<Msg>(FileHelper.GetTxtFile(System.Environment.CurrentDirectory + "\\license.json"));
                    jsonObj.status_text = "离线登录";

                    if (userName != jsonObj.modelUser.user_name)
                    {
                        jsonObj.status = 0;
                        e.Cancel = true;
                        worker.ReportProgress(0, "离线登录：用户名不正确！");
                        return;
                    }
                  
                    // The typed password is encrypted with the stored salt and compared with the
                    // stored password field. The stored status is kept, so the status check below
                    // still decides the outcome.
                    if (DESEncrypt.Encrypt(userPwd, jsonObj.modelUser.salt) != jsonObj.modelUser.password)
                    {
                        jsonObj.status = 0;
                        e.Cancel = true;
                        worker.ReportProgress(0, "离线登录：密码不正确！");
                        return;
                    }
                    /*--离线登录--*/

                }
                else
                {
                    worker.ReportProgress(0, "正在验证用户...");
                    // Only the user name and password are URL-escaped. The MAC and version are
                    // added to the form body as they are.
                    string strPostData = "txtUserName=" + Uri.EscapeDataString(userName) + "&txtPassword=" + Uri.EscapeDataString(userPwd) + "&txtUserMac=" + mac + "&txtAppVersion=" + LoginUser.cur_version;
                    string strPostUrl = LoginUser.apiurl + "/tools/app_ajax.ashx?action=user_login";
                    string strPostResult = XNetRequest.PostUrl(strPostUrl, strPostData);
                    worker.ReportProgress(0, "正在解析数据...");
                    jsonObj = JsonHelper.JSONToObject<Msg>(strPostResult);
                    jsonObj.status_text = "在线登录";

                    // The MAC is stored encrypted in the object that gets cached.
                    jsonObj.client_mac = DESEncrypt.Encrypt(mac);

                    string license = JsonHelper.ObjectToJSON(jsonObj);//先转成json字符串
                    // Overwrites license.json in the current directory with the whole parsed
                    // reply, whatever status it carries. The offline branch reads this file on a
                    // later run.
                    StreamWriter licenseFile = File.CreateText(System.Environment.CurrentDirectory + "\\license.json");
                    licenseFile.WriteLine(license);
                    licenseFile.Flush();
                    licenseFile.Close();

                }
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                MessageBox.Show(ex.Message);
                return;
            }
            // This check covers both branches: the server's status online, or the cached status
            // offline.
            if (jsonObj.status == 1)//成功
            {
                worker.ReportProgress(0, "验证用户成功！");
                LoginUser.username = userName;
                LoginUser.password = userPwd;
                LoginUser.modelUser = jsonObj.modelUser;
                LoginUser.listOrderMajor = jsonObj.listOrderMajor;

                //如果数据库文件不存在,解压缩数据库文件
                if (!System.IO.File.Exists(LoginUser.root_path + LoginUser.localdb))
                {
                    // Extracts the bundled archive only when the local database file is missing.
                    // The empty filter passed to FastZip extracts every entry into the user's
                    // AppData folder.
                    string zipfile = System.Environment.CurrentDirectory + "\\AppData\\AppData.zip";
                    string dir = LoginUser.root_path + "\\MineVoUserData\\AppData\\";

                    FastZip fastZip = new FastZip();
                    fastZip.ExtractZip(zipfile, dir, "");
                }
                worker.ReportProgress(0, "初始化数据完成！");
                // Receives the worker, so it can run on this thread as part of the login before
                // the result is set.
                DataLoadHelper.UserInfoProc(worker);
                e.Result = "登录成功！正在初始化数据...";

            }
            else
            {
                e.Cancel = true;
                worker.ReportProgress(0, "验证用户失败！");
            }
        }

        //进度条消息
        private void OnlineWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            txtTip.Text = e.UserState.ToString();
        }

        //完成时触发
        private void OnlineWorker_Completed(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Loads the four question tables and the test data on the UI thread before IndexWindow
            // opens, then starts an upload-log worker that keeps running after this window closes.
            if (!e.Cancelled && e.Error == null)
            {
                txtTip.Text = e.Result.ToString();
                //读取题目表
                LoginUser.danxuanOnlineDT = DataLoadHelper.GetOnlineQuestionData("danxuan");
                LoginUser.duoxuanOnlineDT = DataLoadHelper.GetOnlineQuestionData("duoxuan");
                LoginUser.panduanOnlineDT = DataLoadHelper.GetOnlineQuestionData("panduan");
                LoginUser.jiexiOnlineDT = DataLoadHelper.GetOnlineQuestionData("jiexi");
                LoginUser.testOnlineDT = DataLoadHelper.GetOnlineTestData();

                IndexWindow indexwin = new IndexWindow();
                System.Windows.Application.Current.MainWindow = indexwin;
                indexwin.Show();
                SaveLoginName(this.userType, this.userName);

                System.ComponentModel.BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                worker.DoWork += new DoWorkEventHandler(DataLoadHelper.UploadLogWorker_DoWork);//主线程中开启后台线程，后台线程中调用异步方法
                worker.ProgressChanged += new ProgressChangedEventHandler(DataLoadHelper.UploadLogWorker_ProgressChanged);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DataLoadHelper.UploadLogWorker_Completed);
                worker.RunWorkerAsync();

                this.Close();
            }
        }

        #endregion

        #region 
        private void btnQRLogin_Click(object sender, RoutedEventArgs e)
        {
            // Closing this window still raises Window_Closed, so RestoreMysqlService runs when
            // switching to QR login.
            LoginQRWindow qrLoginWindow = new LoginQRWindow();
            qrLoginWindow.Show();
            this.Close();
        }
        /// <summary>
        /// 保存登录名
        /// </summary>
        private async void SaveLoginName(string loginType, string loginName)
        {
            XmlDocument doc = null;
            // The await returns control to the caller right away, so the Completed handler goes on
            // to close the window. The rest runs later as a continuation.
            await Task.Delay(1);
            try
            {
                string filePath = LoginUser.root_path + "\\MineVoUserData\\User.config";

                if (!SymeTec.Common.FileHelper.FileExists(filePath))//判断文件是否存在
                {
                    // If the file is missing, it is created with SysConfig as the root and
                    // SavedLoginNames under it, then loaded. If creation fails, doc stays null and
                    // nothing is written.
                    if (XmlHelper.CreateXML(filePath, "SysConfig", "SavedLoginNames"))
                    {
                        doc = XmlHelper.LoadXmlDoc(filePath);
                    }
                }
                else
                {
                    doc = XmlHelper.LoadXmlDoc(filePath);
                }
                if (doc != null)
                {
                    XmlNode root = doc.SelectSingleNode("SysConfig");

                    XmlNode loginTypeNode = root.SelectSingleNode("LoginType");
                    if (loginTypeNode == null)
                    {
                        loginTypeNode = doc.CreateElement("LoginType");
                        // Writes the field userType.
                        loginTypeNode.InnerText = userType;
                        root.AppendChild(loginTypeNode);
                    }
                    else
                    {
                        loginTypeNode.InnerText = userType;
                    }

                    // Names already saved, with duplicates removed, as the helper's comment
                    // states.
                    List<string> loginNamesList = XmlHelper.GetNodesToList(root, "SavedLoginNames");//获取登录过的登录名（去重）
                    if (loginNamesList != null)
                    {
                        #region 存在
                        if (!loginNamesList.Contains(loginName))//不存在
                        {
                            // A new name is saved only when the save-name box is checked, and it
                            // goes first in the list.
                            if (this.cbSaveName.IsChecked == true)//需要保存
                            {
                                XmlNode loginNames = root.SelectSingleNode("SavedLoginNames");
                                XmlNode loginNameel = doc.CreateElement("LoginName");
                                loginNameel.InnerText = loginName;
                                loginNames.PrependChild(loginNameel);
                            }
                        }
                        else if (loginNamesList.Contains(loginName))
                        {
                            // A single saved name is already first, so the method returns here
                            // without saving the document.
                            if (loginNamesList.Count == 1)
                            {
                                return;
                            }
                            XmlNode loginNames = root.SelectSingleNode("SavedLoginNames");
                            foreach (XmlNode childNode in loginNames.ChildNodes)
                            {
                                if (loginName.Equals(childNode.InnerText))
                                {
                                    // Moving the found node to the front makes this name appear
                                    // first next time. The loop breaks at once because the child
                                    // list has just changed.
                                    XmlNode xmlNode = childNode;
                                    loginNames.RemoveChild(childNode);
                                    loginNames.PrependChild(xmlNode);
                                    break;
                                }
                            }
                        }
                        #endregion
                    }
                    doc.Save(filePath);
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Removes every saved entry equal to loginName and rewrites the file. Errors are
        /// swallowed.
        /// </summary>
        private async void RemoveLoginName(string loginName)
        {
            await Task.Delay(1);
            try
            {
                string filePath = LoginUser.root_path + "\\MineVoUserData\\User.config";
                XmlDocument doc = XmlHelper.LoadXmlDoc(filePath);
                XmlNode loginNames = doc.SelectSingleNode("SysConfig/SavedLoginNames");

                // Walks backwards so that removing a node does not shift the indexes still to be
                // visited. This removes duplicates too.
                for (int i = loginNames.ChildNodes.Count - 1; i >= 0; i--)
                {
                    // A child that is not an element makes this cast throw, and the swallowed
                    // exception leaves the file unchanged.
                    XmlElement xe = (XmlElement)loginNames.ChildNodes.Item(i);
                    if (xe.InnerText == loginName)
                    {
                        loginNames.RemoveChild(xe);
                    }
                }
                doc.Save(filePath);
            }
            catch (Exception)
            {

            }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)//删除登录过的登录名
        {
            // The button's Tag carries the name to forget. Remove drops only its first occurrence
            // from the in-memory list.
            List<string> list = this.txtUserName.ItemsSource as List<string>;
            Button btn = sender as Button;
            list.Remove(btn.Tag.ToString());

            // List<string> raises no change notifications, so the source is cleared and set again
            // to make the combo box show the shorter list.
            this.txtUserName.ItemsSource = null;
            this.txtUserName.ItemsSource = list;
            RemoveLoginName(((Button)sender).Tag.ToString());
        }

        private void buttonCancelAlertForm_Click(object sender, EventArgs e)
        {
            // The sender is expected to be the AlertForm itself, which this handler closes.
            MineVo.WinForms.AlertForm pp = (MineVo.WinForms.AlertForm)sender;
            pp.Close();
        }
        private void btnCommSetup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CommSetupWindow win = new CommSetupWindow("支撑软件");
                // The settings window becomes MainWindow and opens modally. When it closes, the
                // system config is read again so new settings take effect before login.
                System.Windows.Application.Current.MainWindow = win;
                win.Closed += new EventHandler(this.CommSetupWindowClosed);
                win.ShowDialog();//显示主窗体
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);//显示错误的原因
            }
        }


        public void CommSetupWindowClosed(object sender, EventArgs e)
        {
            DataLoadHelper.ReadSysConfig();
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            // Process.Start with an address opens it in the default browser. The two handlers
            // below do the same for other pages.
            System.Diagnostics.Process.Start("http://m.quizvendor.example/news/5.html");
        }

        private void btnRepassword_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.quizvendor.example/repassword.html");
        }

        private void btnAgreement_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.quizvendor.example/agreement.html");
        }
        #endregion

    }

    /// <summary>
    /// Serializable data holder for upgrade information. version and content start as empty
    /// strings, and url starts as null.
    /// </summary>
    [Serializable]
  public class app_upgrade
    {
        public app_upgrade()
        { }
        #region Model
        private string _url;
        private string _version = string.Empty;
        private string _content = string.Empty;
        public string url
        {
            set { _url = value; }
            get { return _url; }
        }
        public string version
        {
            set { _version = value; }
            get { return _version; }
        }
        public string content
        {
            set { _content = value; }
            get { return _content; }
        }
        #endregion Model

    }
}
