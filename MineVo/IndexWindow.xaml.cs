/*
 * Main application window shown after login: it picks a personal or campus layout from
 * LoginUser.sysUserType, shows or hides menu buttons by user type and identity, and hosts feature
 * pages inside pageFrame. Each page is created on first use and cached in pageDic, so later menu
 * clicks reuse the same instance and call its Refresh where the code asks for fresh data. Most
 * state is shared through static LoginUser fields that dialogs such as SelectWindow and
 * LoginWindow fill in, and the handlers that run after those dialogs close reload categories,
 * question tables and pages from them. For personal-version users a 60-second timer checks for a
 * login elsewhere and closes the window. Closing, unless by logout, starts a background MySQL
 * close worker and ends the application.
 */
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace MineVo
{
    public partial class IndexWindow : Window
    {
        /// <summary>
        /// Cache of created pages keyed by menu name. Dictionary.Add throws on a duplicate key,
        /// which is why every Add in this class is guarded by ContainsKey; a page therefore keeps
        /// its state across menu switches.
        /// </summary>
        Dictionary<string, Page> pageDic = new Dictionary<string, Page>();
        /// <summary>
        /// Set only when menu index 3 (the question bank) is opened, so ChildrenWindowClosed can
        /// refresh that page after the basket dialog; it stays null until then.
        /// </summary>
        PageQuestion questionPage = null;
        /// <summary>
        /// Set by btnLogout_Click just before it closes the window; Window_Closed reads it to skip
        /// the MySQL close worker and the queued shutdown, so the login window opened by the logout
        /// keeps running.
        /// </summary>
        bool IsLogout = false;

        /// <summary>
        /// Created only for personal-version users in the constructor, so it is null for campus
        /// users and every Stop call checks for null first.
        /// </summary>
        System.Windows.Threading.DispatcherTimer timerCheckOtherLogin;

        public IndexWindow()
        {
            this.InitializeComponent();
            // Personal-version users get the duplicate-login timer; campus users get a grey
            // background instead and no timer.
            if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.User)
            {
                timerCheckOtherLogin = new System.Windows.Threading.DispatcherTimer();
                timerCheckOtherLogin.Tick += new System.EventHandler(CheckOtherLogin);
                // TimeSpan(days, hours, minutes, seconds, milliseconds) with 60 seconds, so
                // CheckOtherLogin runs once a minute on the UI thread.
                timerCheckOtherLogin.Interval = new System.TimeSpan(0, 0, 0, 60, 0);
                timerCheckOtherLogin.Start();
                this.Title = "全景学练考一体化平台 - 个人版";
            }
            else
            {
                //校园版背景不同
                this.gridMain.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(225, 225, 225));
                this.Title = "全景学练考一体化平台 - 校园版";
            }
            // Registers this window in the shared LoginUser state before buttons are set up and
            // the first page is shown.
            LoginUser.IndexWindow = this;
            var desktopWorkingArea = System.Windows.SystemParameters.WorkArea;
            // Centres the window in the desktop work area before maximising; e.g. a 1920-wide work
            // area starting at Left 0 and a 1200-wide window give Left = (1920 - 1200) / 2 + 0 =
            // 360.
            this.Left = (desktopWorkingArea.Width - this.Width) / 2 + desktopWorkingArea.Left;
            this.Top = (desktopWorkingArea.Height - this.Height) / 2 + desktopWorkingArea.Top;
            this.WindowState = WindowState.Maximized;

            // Button visibility and the user tooltip are set from the current login state before
            // the home page appears.
            RefreshIndexWindows();
            if (!pageDic.ContainsKey("主页"))
            {
                pageDic.Add("主页", new PageHome());
            }
            this.pageFrame.Navigate(pageDic["主页"]);
        }

        //检查其他设备登录，已在其它地方登录则退出
        public void CheckOtherLogin(object sender, System.EventArgs e)
        {
            // Any positive result means the account is logged in elsewhere; zero or a negative
            // value keeps the session. Closing here runs Window_Closed with IsLogout false, so the
            // whole application shuts down.
            int checkResult = DataLoadHelper.IsOtherLogined();
            if (checkResult > 0)
            {
                MessageBox.Show("您的账号已在其它地方登录，若想继续操作，请重新登录。", "错误提示");
                this.Close();
            }
        }

        //功能状态位置调整
        public void RefreshIndexWindows()
        {
            // A username other than the empty string marks a logged-in user; otherwise the guest
            // layout shows the login button and the label 游客.
            if (LoginUser.username != string.Empty)
            {
                this.btnLogin.Visibility = Visibility.Hidden;
                this.btnLogout.Visibility = Visibility.Visible;

                //主页相关  掌通版
                if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Client && LoginUser.stuModel != null)
                {
                    this.btnItemStudent.Visibility = Visibility.Hidden;
                    this.btnItemUser.Visibility = Visibility.Visible;
                    this.btnItemTask.Visibility = Visibility.Visible;
                    // These branches only adjust btnItemUser, which was just made visible: admins
                    // and teachers keep it, students lose it, and any other identity keeps it
                    // visible.
                    if (LoginUser.sysUseIdentity == SymeTec.Common.XNetEnums.LearnUserIdentityEnum.Admin)
                    {
                        this.btnItemUser.Visibility = Visibility.Visible;
                    }
                    else if (LoginUser.sysUseIdentity == SymeTec.Common.XNetEnums.LearnUserIdentityEnum.Teacher)
                    {
                        this.btnItemUser.Visibility = Visibility.Visible;
                    }
                    else if (LoginUser.sysUseIdentity == SymeTec.Common.XNetEnums.LearnUserIdentityEnum.Student)
                    {
                        this.btnItemUser.Visibility = Visibility.Hidden;
                    }

                    // Hides the pull button, swaps the icon and detaches btnUserTip_Click, so
                    // clicking the user label no longer opens BuyWindow. Removing a handler that
                    // is not attached has no effect, so repeating this on every refresh is
                    // harmless.
                    this.btnPull.Visibility = Visibility.Hidden;
                    this.iconCart.Kind = PackIconKind.BadgeAccountHorizontal;
                    this.btnUserTip.Click -= new RoutedEventHandler(btnUserTip_Click);
                    this.btnUserTip.Content = "校园版用户：" + LoginUser.stuModel.name;
                    string myTooltip = string.Empty;
                    myTooltip = "考号：" + LoginUser.stuModel.candidate_no;
                    myTooltip += "\r\n姓名：" + LoginUser.stuModel.name;
                    myTooltip += "\r\n性别：" + LoginUser.stuModel.sex;
                    // GetEnumDescription takes the enum type name and the value's name as strings
                    // and returns the display text shown in the tooltip.
                    myTooltip += "\r\n类型：" + SymeTec.Common.XNetEnums.GetEnumDescription("LearnUserTypeEnum", LoginUser.sysUserType.ToString());
                    myTooltip += "\r\n身份：" + SymeTec.Common.XNetEnums.GetEnumDescription("LearnUserIdentityEnum", LoginUser.sysUseIdentity.ToString());
                    this.btnUserTip.ToolTip = myTooltip;

                    this.btnUserSetup.Visibility = Visibility.Hidden;
                    this.btnJoinOrg.Visibility = Visibility.Hidden;
                    // Campus students also lose the test, question-bank and result items; this
                    // method never sets those three visible again.
                    if (LoginUser.sysUseIdentity == SymeTec.Common.XNetEnums.LearnUserIdentityEnum.Student)
                    {
                        this.btnItemTest.Visibility = Visibility.Hidden;
                        this.btnItemQuestion.Visibility = Visibility.Hidden;
                        this.btnItemResult.Visibility = Visibility.Hidden;
                    }
                }

                //主页相关  个人版
                if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.User && LoginUser.modelUser != null)
                {
                    this.btnItemUser.Visibility = Visibility.Hidden;
                    this.btnItemTask.Visibility = Visibility.Hidden;
                    //教师模式下支持普通用户学习
                    if (LoginUser.sysUseIdentity == SymeTec.Common.XNetEnums.LearnUserIdentityEnum.Teacher)
                    {
                        this.btnItemStudent.Visibility = Visibility.Visible;
                        this.btnJoinOrg.Content = "加入学校...";
                    }
                    else if (LoginUser.sysUseIdentity == SymeTec.Common.XNetEnums.LearnUserIdentityEnum.Student)
                    {
                        this.btnItemStudent.Visibility = Visibility.Hidden;
                        this.btnJoinOrg.Content = "加入班级...";
                    }

                    this.btnPull.Visibility = Visibility.Visible;
                    // The label shows LoginUser.username, while the tooltip is built from
                    // modelUser's user_name, nick_name and sex.
                    this.btnUserTip.Content = "个人版用户：" + LoginUser.username;
                    string myTooltip = string.Empty;
                    myTooltip = "用户：" + LoginUser.modelUser.user_name;
                    myTooltip += "\r\n昵称：" + LoginUser.modelUser.nick_name;
                    myTooltip += "\r\n性别：" + LoginUser.modelUser.sex;
                    myTooltip += "\r\n类型：" + SymeTec.Common.XNetEnums.GetEnumDescription("LearnUserTypeEnum", LoginUser.sysUserType.ToString());
                    myTooltip += "\r\n身份：" + SymeTec.Common.XNetEnums.GetEnumDescription("LearnUserIdentityEnum", LoginUser.sysUseIdentity.ToString());
                    this.btnUserTip.ToolTip = myTooltip;
                }
            }
            else
            {
                this.btnLogin.Visibility = Visibility.Visible;
                this.btnLogout.Visibility = Visibility.Hidden;
                this.btnUserTip.Content = "游客";
            }

            // The version text is updated on every call, logged in or not.
            txtVersion.Text = "当前版本：" + LoginUser.cur_version;
        }

        //功能按钮点击事件
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The Closed handler is attached before the modal ShowDialog, so
                // SelectWindowClosed reloads data whenever the dialog closes, whatever was chosen.
                // Making the dialog MainWindow means this window is no longer
                // Application.Current.MainWindow unless something sets it back, which affects the
                // check in Window_Closed.
                SelectWindow selectWindow = new SelectWindow(this);
                Application.Current.MainWindow = selectWindow;
                selectWindow.Closed += new System.EventHandler(SelectWindowClosed);
                selectWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                // Any exception from creating or showing the dialog is only reported in a message
                // box.
                MessageBox.Show(ex.Message);
            }
        }

        //专业选择完毕后重新加载数据
        public void SelectWindowClosed(object sender, System.EventArgs e)
        {
            // Ensures a cache folder for the current major; the path is plain concatenation, so
            // cache_path must already end with a separator.
            if (!System.IO.Directory.Exists(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\"))
            {
                System.IO.Directory.CreateDirectory(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\");
            }
            //重新刷新所有题库、试卷、任务页面

            LoginUser.cur_category_id_list = DataLoadHelper.GetFirstLevelCategoryIdList(LoginUser.cur_major_id);
            // All LoginUser fields (category ids, books, category tree, current ids, question
            // tables) are updated before any cached page is refreshed at the end of this method.
            LoginUser.listBook = DataLoadHelper.GetBookList();
            LoginUser.listCategory = DataLoadHelper.GetMajorCategory(LoginUser.user_fullpath, LoginUser.cur_major_id);
            // When the stored category tree for the user's folder and major is not found (null),
            // it is downloaded for the major instead.
            if (LoginUser.listCategory == null)
            {
                LoginUser.listCategory = DataLoadHelper.DownCategoryData(LoginUser.cur_major_id, false);
            }
            // cur_category_id_list is a comma-separated id string whose first id becomes both the
            // integer first-level id and the string current id; e.g. "12,15,20" gives 12 and "12",
            // and "7" gives 7 and "7". An empty string leaves cur_first_level_category_id
            // unchanged but sets cur_category_id to "". A non-numeric first item makes int.Parse
            // throw.
            if (LoginUser.cur_category_id_list.Contains(","))
            {
                LoginUser.cur_first_level_category_id = int.Parse(LoginUser.cur_category_id_list.Substring(0, LoginUser.cur_category_id_list.IndexOf(",")));
            }
            else if (LoginUser.cur_category_id_list != "")
            {
                LoginUser.cur_first_level_category_id = int.Parse(LoginUser.cur_category_id_list);
            }
            if (LoginUser.cur_category_id_list.Contains(","))
            {
                LoginUser.cur_category_id = LoginUser.cur_category_id_list.Substring(0, LoginUser.cur_category_id_list.IndexOf(","));
            }
            else
            {
                LoginUser.cur_category_id = LoginUser.cur_category_id_list;
            }
            // One online table per question-kind key, reloaded for the newly chosen major and
            // category.
            LoginUser.danxuanOnlineDT = DataLoadHelper.GetOnlineQuestionData("danxuan");
            LoginUser.duoxuanOnlineDT = DataLoadHelper.GetOnlineQuestionData("duoxuan");
            LoginUser.panduanOnlineDT = DataLoadHelper.GetOnlineQuestionData("panduan");
            LoginUser.jiexiOnlineDT = DataLoadHelper.GetOnlineQuestionData("jiexi");
            // Only pages already created are refreshed here; pages not yet opened are built later
            // from the updated LoginUser values.
            if (pageDic.ContainsKey("任务"))
            {
                PageTask pageTask = (PageTask)pageDic["任务"];
                pageTask.Refresh(1);
            }
            if (pageDic.ContainsKey("试卷"))
            {
                PageTest pageTest = (PageTest)pageDic["试卷"];
                pageTest.Refresh();
            }
            if (pageDic.ContainsKey("题库"))
            {
                PageQuestion pageQuestion = (PageQuestion)pageDic["题库"];
                pageQuestion.Refresh();
            }
        }

        //启动升级程序
        private void btnUpdater_Click(object sender, RoutedEventArgs e)
        {
            // Folder of the running assembly; the updater executable is expected in the same
            // folder.
            string strStartupFullPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string strAsmName = this.GetType().Assembly.Location;
            try
            {
                string exefullPath = strStartupFullPath + "\\MineVo.Updater.exe";

                string mytype = string.Empty;
                // Campus clients pass "LanUser " followed by lanip as the updater's command line;
                // other user types pass an empty argument string. The process is started and not
                // waited on.
                if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Client)
                {
                    mytype = "LanUser " + LoginUser.lanip;
                }
                ProcessStartInfo startInfo = new ProcessStartInfo(exefullPath, mytype);
                System.Diagnostics.Process pro = new System.Diagnostics.Process();
                pro.StartInfo = startInfo;
                pro.Start();
            }
            catch (Exception upe)
            {
                MessageBox.Show(upe.Message);
            }
        }

        //登录退出按钮
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            // Login runs only while no user id is loaded (0), so modelUser must already be set.
            // After the modal dialog returns the layout is refreshed, and a positive id marks a
            // successful login, after which the user's folder is prepared.
            if (LoginUser.modelUser.id == 0)
            {
                LoginWindow selectWindow = new LoginWindow(this);
                Application.Current.MainWindow = selectWindow;
                selectWindow.ShowDialog();
                this.RefreshIndexWindows();
                if (LoginUser.modelUser.id > 0)
                {
                    InitUserPath();
                }
            }
        }

        private void btnLogout_Click(object sender, RoutedEventArgs e)
        {
            // The timer exists only for personal-version users.
            if (timerCheckOtherLogin != null)
            {
                timerCheckOtherLogin.Stop();
            }
            // Must be set before Close so Window_Closed treats this as a logout rather than an
            // application exit.
            IsLogout = true;
            // Clears the credentials and the campus student record and points user_fullpath back
            // to the visitor folder under root_path.
            LoginUser.username = string.Empty;
            LoginUser.password = string.Empty;
            LoginUser.stuModel = null;
            LoginUser.user_fullpath = LoginUser.root_path + LoginUser.visitor_path;
            // A login window matching the current user type is shown and made MainWindow before
            // this window closes; for any other user type no login window is opened.
            if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.User)
            {
                LoginWindow loginWindow = new LoginWindow();
                Application.Current.MainWindow = loginWindow;
                loginWindow.Show();
            }
            else if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Client)
            {
                ClientLoginWindow clientLoginWindow = new ClientLoginWindow();
                Application.Current.MainWindow = clientLoginWindow;
                clientLoginWindow.Show();
            }
            this.Close();
        }

        //窗口关闭按钮
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Stops polling before Close; Close runs Window_Closed with IsLogout false, which
            // shuts the application down.
            if (timerCheckOtherLogin != null)
            {
                timerCheckOtherLogin.Stop();
            }

            this.Close();
        }

        //注册窗口开启
        private void btnReg_Click(object sender, RoutedEventArgs e)
        {
            // Modal registration dialog; nothing in this window is refreshed after it returns.
            RegWindow regWindow = new RegWindow();
            Application.Current.MainWindow = regWindow;
            regWindow.ShowDialog();
        }

        //初始化登录用户文件目录
        public void InitUserPath()
        {
            LoginUser.user_fullpath = LoginUser.root_path + LoginUser.user_path + LoginUser.modelUser.user_name + "\\";
            if (!SymeTec.Common.FileHelper.Exists(LoginUser.user_fullpath))
            {
                SymeTec.Common.FileHelper.CreateDirectory(LoginUser.root_path, LoginUser.user_path + LoginUser.modelUser.user_name + "\\");
            }
        }

        //菜单切换
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // With no major chosen, the major dialog opens first, without the SelectWindowClosed
            // handler used in btnSelect_Click. If cur_major_id is still 0 afterwards the click
            // does nothing.
            if (LoginUser.cur_major_id == 0)
            {
                SelectWindow selectWindow = new SelectWindow(this);
                Application.Current.MainWindow = selectWindow;
                selectWindow.ShowDialog();
            }

            if (LoginUser.cur_major_id > 0)
            {
                // The journal is emptied before each menu navigation so Back cannot return to an
                // earlier page.
                ClearHistory();
                // The sender is the menu ListBox and its SelectedIndex picks the page, 0 to 9 in
                // menu order; any other index, including -1 for no selection, reaches default and
                // does nothing. A sender that is not a ListBox gives null here and throws.
                int mm = (sender as ListBox).SelectedIndex;

                switch (mm)
                {
                    case 0:
                        if (!pageDic.ContainsKey("主页"))
                        {
                            pageDic.Add("主页", new PageHome());
                        }
                        this.pageFrame.Navigate(pageDic["主页"]);
                        break;
                    case 1:
                        // Each case times page creation, any refresh and the Navigate call with a
                        // Stopwatch and shows the milliseconds in txtStatus.
                        Stopwatch sw1 = new Stopwatch();
                        sw1.Start();
                        if (!pageDic.ContainsKey("任务"))
                        {
                            pageDic.Add("任务", new PageTask(LoginUser.sysDataSource));
                        }
                        // The category id list is reloaded for the current major before the page
                        // is shown, the same call SelectWindowClosed makes; cases 1, 2, 3, 5 and 6
                        // do this.
                        LoginUser.cur_category_id_list = DataLoadHelper.GetFirstLevelCategoryIdList(LoginUser.cur_major_id);
                        this.pageFrame.Navigate(pageDic["任务"]);
                        sw1.Stop();
                        System.TimeSpan ts1 = sw1.Elapsed;
                        txtStatus.Text = "加载时间：" + ts1.TotalMilliseconds.ToString() + "毫秒";

                        break;
                    case 2:
                        Stopwatch sw2 = new Stopwatch();
                        sw2.Start();
                        if (!pageDic.ContainsKey("试卷"))
                        {
                            pageDic.Add("试卷", new PageTest(LoginUser.sysDataSource));
                        }
                        LoginUser.cur_category_id_list = DataLoadHelper.GetFirstLevelCategoryIdList(LoginUser.cur_major_id);
                        this.pageFrame.Navigate(pageDic["试卷"]);
                        sw2.Stop();
                        System.TimeSpan ts2 = sw2.Elapsed;
                        txtStatus.Text = "加载时间：" + ts2.TotalMilliseconds.ToString() + "毫秒";
                        break;
                    case 3:
                        Stopwatch sw3 = new Stopwatch();
                        sw3.Start();
                        if (!pageDic.ContainsKey("题库"))
                        {
                            pageDic.Add("题库", new PageQuestion(LoginUser.sysDataSource));
                        }
                        // Kept in questionPage so closing the basket dialog can refresh this page.
                        questionPage = (PageQuestion)pageDic["题库"];
                        LoginUser.cur_category_id_list = DataLoadHelper.GetFirstLevelCategoryIdList(LoginUser.cur_major_id);
                        this.pageFrame.Navigate(pageDic["题库"]);
                        sw3.Stop();
                        System.TimeSpan ts3 = sw3.Elapsed;
                        txtStatus.Text = "加载时间：" + ts3.TotalMilliseconds.ToString() + "毫秒";
                        break;
                    case 4:
                        Stopwatch sw4 = new Stopwatch();
                        sw4.Start();
                        // A newly created history page is shown as built; an existing one is
                        // refreshed with 1 before being shown again.
                        if (!pageDic.ContainsKey("答卷"))
                        {
                            pageDic.Add("答卷", new PageHistory());
                        }
                        else
                        {
                            PageHistory pageHistory = (PageHistory)pageDic["答卷"];
                            pageHistory.Refresh(1);
                        }
                        this.pageFrame.Navigate(pageDic["答卷"]);
                        sw4.Stop();
                        System.TimeSpan ts4 = sw4.Elapsed;
                        txtStatus.Text = "加载时间：" + ts4.TotalMilliseconds.ToString() + "毫秒";
                        break;
                    case 5:
                        Stopwatch sw5 = new Stopwatch();
                        sw5.Start();
                        if (!pageDic.ContainsKey("学生"))
                        {
                            // Unlike the other pages, the student page is built with the value 2
                            // cast to LearnDataSourceEnum instead of LoginUser.sysDataSource.
                            pageDic.Add("学生", new PageStudent((SymeTec.Common.XNetEnums.LearnDataSourceEnum)2));
                        }
                        // Student and user pages are refreshed on every visit, not only when first
                        // created.
                        PageStudent pageStudent = (PageStudent)pageDic["学生"];
                        LoginUser.cur_category_id_list = DataLoadHelper.GetFirstLevelCategoryIdList(LoginUser.cur_major_id);
                        pageStudent.Refresh(1);
                        this.pageFrame.Navigate(pageDic["学生"]);
                        sw5.Stop();
                        System.TimeSpan ts5 = sw5.Elapsed;
                        txtStatus.Text = "加载时间：" + ts5.TotalMilliseconds.ToString() + "毫秒";
                        break;
                    case 6:
                        Stopwatch sw6 = new Stopwatch();
                        sw6.Start();
                        if (!pageDic.ContainsKey("用户"))
                        {
                            pageDic.Add("用户", new PageUser(LoginUser.sysDataSource));
                        }
                        PageUser pageUser = (PageUser)pageDic["用户"];
                        LoginUser.cur_category_id_list = DataLoadHelper.GetFirstLevelCategoryIdList(LoginUser.cur_major_id);
                        pageUser.Refresh(1);
                        this.pageFrame.Navigate(pageDic["用户"]);
                        sw6.Stop();
                        System.TimeSpan ts6 = sw6.Elapsed;
                        txtStatus.Text = "加载时间：" + ts6.TotalMilliseconds.ToString() + "毫秒";
                        break;
                    case 7:
                        Stopwatch sw7 = new Stopwatch();
                        sw7.Start();
                        if (!pageDic.ContainsKey("教程"))
                        {
                            pageDic.Add("教程", new PageBookShow());
                        }
                        this.pageFrame.Navigate(pageDic["教程"]);    //因为教程页没有页面传值，所以不需要刷新
                        sw7.Stop();
                        System.TimeSpan ts7 = sw7.Elapsed;
                        txtStatus.Text = "加载时间：" + ts7.TotalMilliseconds.ToString() + "毫秒";
                        break;
                    case 8:

                        Stopwatch sw8 = new Stopwatch();
                        sw8.Start();
                        // The AI and system-information pages are only created once and navigated
                        // to; nothing here refreshes them.
                        if (!pageDic.ContainsKey("AI智答"))
                        {
                            pageDic.Add("AI智答", new PageAI());
                        }
                        this.pageFrame.Navigate(pageDic["AI智答"]);
                        sw8.Stop();
                        System.TimeSpan ts8 = sw8.Elapsed;
                        txtStatus.Text = "加载时间：" + ts8.TotalMilliseconds.ToString() + "毫秒";
                        break;
                    case 9:
                        Stopwatch sw9 = new Stopwatch();
                        sw9.Start();
                        if (!pageDic.ContainsKey("系统信息"))
                        {
                            pageDic.Add("系统信息", new PageSetup());
                        }
                        this.pageFrame.Navigate(pageDic["系统信息"]);
                        sw9.Stop();
                        System.TimeSpan ts9 = sw9.Elapsed;
                        txtStatus.Text = "加载时间：" + ts9.TotalMilliseconds.ToString() + "毫秒";
                        break;
                    default:
                        break;
                }
            }
        }

        //清除页面缓存
        public void ClearHistory()
        {
            // Nothing to do when the journal has no back or forward entries.
            if (!pageFrame.CanGoBack && !pageFrame.CanGoForward)
                return;

            // Get the Back Stack in Journal
            var navigation = pageFrame.RemoveBackEntry();
            // RemoveBackEntry returns the removed entry, or null once the back stack is empty,
            // which ends the loop; only back entries are removed here.
            while (navigation != null)
            {
                navigation = pageFrame.RemoveBackEntry();
            }
        }

        //用户礼券及模拟考弹窗
        private void btnUserTip_Click(object sender, RoutedEventArgs e)
        {
            // Modal BuyWindow; RefreshIndexWindows detaches this handler for campus users.
            BuyWindow buyWindow = new BuyWindow(this);
            Application.Current.MainWindow = buyWindow;
            buyWindow.ShowDialog();
        }

        //试题篮弹窗
        private void btnBasket_Click(object sender, RoutedEventArgs e)
        {
            // Opens the basket preview as a modal dialog with false and null arguments;
            // ChildrenWindowClosed updates the count and the question page afterwards.
            TestPreviewWindow testEditWindow = new TestPreviewWindow(this, false, null);
            Application.Current.MainWindow = testEditWindow;
            testEditWindow.Closed += new System.EventHandler(ChildrenWindowClosed);
            testEditWindow.ShowDialog();
        }

        //试题篮窗口关闭后，刷新题库页面的可选区
        private void ChildrenWindowClosed(object sender, System.EventArgs e)
        {
            //刷新试题篮数量
            int myCount = 0;
            // The count is the sum of rows in the four per-kind basket tables, skipping null ones;
            // e.g. 3, 0 and 2 rows plus a null fourth table give 试题篮(5).
            if (LoginUser.danxuanBasket != null)
            {
                myCount += LoginUser.danxuanBasket.Rows.Count;
            }
            if (LoginUser.duoxuanBasket != null)
            {
                myCount += LoginUser.duoxuanBasket.Rows.Count;
            }
            if (LoginUser.panduanBasket != null)
            {
                myCount += LoginUser.panduanBasket.Rows.Count;
            }
            if (LoginUser.jiexiBasket != null)
            {
                myCount += LoginUser.jiexiBasket.Rows.Count;
            }

            this.btnQuestionBasket.Content = "试题篮(" + myCount + ")";

            //增加对当前是否处于试题库页面的判断，存在则刷新
            if (questionPage != null)
            {
                questionPage.Refresh();
            }
        }

        //登录时强制补充考试范围及个人信息
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Personal-version users only: a null or empty mobile number forces the profile
            // dialog, then an empty ordered-major list or no current major forces the major
            // dialog, whose Closed handler loads the data. Both dialogs are modal and run in this
            // order.
            if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.User)
            {
                if (LoginUser.modelUser.mobile == null || LoginUser.modelUser.mobile == "")
                {
                    EditOnlineUserWindow editOnlineUserWindow = new EditOnlineUserWindow();
                    Application.Current.MainWindow = editOnlineUserWindow;
                    editOnlineUserWindow.ShowDialog();
                }
                if (LoginUser.listOrderMajor.Count == 0 || LoginUser.cur_major_id == 0)
                {
                    SelectWindow selectWindow = new SelectWindow(this);
                    Application.Current.MainWindow = selectWindow;
                    selectWindow.Closed += new EventHandler(SelectWindowClosed);
                    selectWindow.ShowDialog();
                }
            }
        }

        //启动应用配置程序
        private void btnCommSetup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Non-modal configuration window; CommSetupWindowClosed rereads the system
                // configuration when it closes.
                CommSetupWindow commSetupWindow = new CommSetupWindow("支撑软件");
                Application.Current.MainWindow = commSetupWindow;
                commSetupWindow.Closed += new EventHandler(CommSetupWindowClosed);
                commSetupWindow.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //配置完毕后重新读取系统配置
        public void CommSetupWindowClosed(object sender, EventArgs e)
        {
            // Reloads system configuration through DataLoadHelper once the configuration window
            // has closed.
            DataLoadHelper.ReadSysConfig();
        }

        //关闭窗口结束整个流程，包括MySQL
        private void Window_Closed(object sender, EventArgs e)
        {
            // The MySQL close work runs on a thread-pool thread through DataLoadHelper's handlers;
            // BackgroundWorker raises the progress and completion events back through the UI
            // synchronization context.
            if (!this.IsLogout)
            {
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += new DoWorkEventHandler(DataLoadHelper.CloseMySQLWorker_DoWork);
                worker.ProgressChanged += new ProgressChangedEventHandler(DataLoadHelper.CloseMySQLWorker_ProgressChanged);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DataLoadHelper.CloseMySQLWorker_Completed);
                worker.RunWorkerAsync();
            }
            //当前窗体如果是主窗口，则激活程序关闭设置
            if (Application.Current.MainWindow == this)
            {
                // Ends the application with exit code 0 when this window is still the
                // application's MainWindow.
                Application.Current.Shutdown(0);
            }
            // On any close but a logout this queued Shutdown runs whether or not the check above
            // matched; a logout leaves the login window it opened running. At Background priority it
            // runs only after pending dispatcher work, including the Closed handlers, has been processed.
            if (!this.IsLogout)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    Application.Current.Shutdown(0);
                }), System.Windows.Threading.DispatcherPriority.Background);
            }
        }

        //编辑登陆用户信息窗口
        private void btnUserSetup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The same profile dialog that Window_Loaded forces when the mobile number is
                // missing, opened here on demand.
                EditOnlineUserWindow selectWindow = new EditOnlineUserWindow();
                Application.Current.MainWindow = selectWindow;
                selectWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnJoinOrg_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // When identity_id is 1 and no studentModel is loaded, or 2 and no staffModel is
                // loaded, the matching edit dialog opens first with that null model; the join
                // dialog then opens in every case, including other identity values.
                if (LoginUser.modelUser.identity_id == 1)
                {
                    if (LoginUser.modelUser.studentModel == null)
                    {
                        EditStudentWindow editStudentWindow = new EditStudentWindow(LoginUser.modelUser.studentModel);
                        editStudentWindow.ShowDialog();
                    }
                }
                else if (LoginUser.modelUser.identity_id == 2)
                {
                    if (LoginUser.modelUser.staffModel == null)
                    {
                        EditStaffWindow editStaffWindow = new EditStaffWindow(LoginUser.modelUser.staffModel);
                        editStaffWindow.ShowDialog();
                    }
                }

                JoinOrgWindow joinOrgWindow = new JoinOrgWindow();
                Application.Current.MainWindow = joinOrgWindow;
                joinOrgWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnPull_Click(object sender, RoutedEventArgs e)
        {
            // Modal check-and-update dialog; unlike most dialogs here it is not made
            // Application.Current.MainWindow.
            CheckAndUpdateWindow checkAndUpdateWindow = new CheckAndUpdateWindow();
            checkAndUpdateWindow.ShowDialog();
        }
    }
}
