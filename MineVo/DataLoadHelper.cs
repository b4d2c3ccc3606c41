using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.ServiceProcess;
using System.Text;
using System.Windows;
using MineVo.Common;
using MineVo.DBUtility;
using SymeTec.Common;
using SymeTec.Model;

namespace MineVo
{
    /// <summary>
    /// Loads and caches the data that the windows show (cloud, campus server and local SQLite file),
    /// reads the settings, and runs the background workers of the login and the local MySQL service.
    /// </summary>
    public static partial class DataLoadHelper
    {
        /// <summary>The major category whose majors SelectWindow lists apart, as the NCRE (computer rank exam) majors.</summary>
        private const int NCREMajorCategory = 3;

        /// <summary>True when the signed-in user works on the campus server rather than the local file and the cloud.</summary>
        private static bool IsCampus
        {
            get { return LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.Client; }
        }

        #region 启动与配置
        /// <summary>
        /// Sets the program's folders, the local database, the cloud address and the major last chosen,
        /// then reads the saved settings (campus server, supporting software).
        /// </summary>
        public static void PrepareForLogin()
        {
            LoginUser.root_path = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            LoginUser.cache_path = LoginUser.root_path + "\\MineVoUserData\\Cache\\";
            LoginUser.user_fullpath = LoginUser.root_path + LoginUser.visitor_path;
            DbHelperSQLite.connectionString = "Data Source=" + LoginUser.root_path + LoginUser.localdb;
            LoginUser.apiurl = ConfigurationManager.AppSettings["apiurl"] ?? "http://www.quizvendor.example";
            int majorId;
            if (int.TryParse(ConfigurationManager.AppSettings["majorid"], out majorId))
            {
                LoginUser.cur_major_id = majorId;
                LoginUser.cur_major_title = ConfigurationManager.AppSettings["majortitle"] ?? "";
                LoginUser.cur_major_callindex = ConfigurationManager.AppSettings["majorcallindex"] ?? "";
            }
            Directory.CreateDirectory(LoginUser.cache_path);
            Directory.CreateDirectory(LoginUser.user_fullpath);
            ReadSysConfig();
            UpDateConnectionStrings();
        }

        /// <summary>
        /// Compares the version the update server offers with this program's; a newer one starts
        /// MineVo.Updater.exe (for campus clients against the campus host) and closes MineVo,
        /// otherwise the login window is shown.
        /// </summary>
        public static void UpdateCheck(string infoUrl, string dataUrl, Window login)
        {
            app_upgrade upgrade = GetNewerVersion(infoUrl);
            if (upgrade != null)
            {
                AppConfigModel.AppLog.Log("发现新版本：" + upgrade.version + "，更新包：" + dataUrl + upgrade.url);
                string args = IsCampus ? "LanUser " + LoginUser.lanip : "";
                Process.Start(new ProcessStartInfo(LoginUser.root_path + "\\MineVo.Updater.exe", args));
                Application.Current.Shutdown();
                return;
            }
            Application.Current.MainWindow = login;
            login.Show();
        }

        /// <summary>
        /// The upgrade the server describes at infoUrl (read with a GET, as MineVo.Updater reads it) when
        /// its version is newer than that of the program file it names (content), else null.
        /// </summary>
        public static app_upgrade GetNewerVersion(string infoUrl)
        {
            try
            {
                string result;
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    result = client.DownloadString(infoUrl);
                }
                app_upgrade upgrade = result == "" ? null : JsonHelper.JSONToObject<app_upgrade>(result);
                Version offered, current;
                if (upgrade != null && Version.TryParse(upgrade.version, out offered)
                    && Version.TryParse(FileHelper.GetVersion(Path.Combine(LoginUser.root_path, upgrade.content)), out current) && offered > current)
                {
                    return upgrade;
                }
            }
            catch (Exception ex)
            {
                AppConfigModel.AppLog.Log("检查更新失败：" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Reads the settings that CommSetupWindow's pages save: the campus server (PageSysConfigLan)
        /// and the supporting software (PageSysConfigSoftware).
        /// </summary>
        public static void ReadSysConfig()
        {
            Dictionary<string, string> lan = ConfigHelper.Read("Lan");
            LoginUser.schoolname = Setting(lan, "txtSchoolName", LoginUser.schoolname);
            LoginUser.lanip = Setting(lan, "txtLanIP", LoginUser.lanip);
            LoginUser.database = Setting(lan, "txtDatabase", LoginUser.database);
            LoginUser.userid = Setting(lan, "txtUserID", LoginUser.userid);
            LoginUser.pwd = Setting(lan, "txtPwd", LoginUser.pwd);
            Dictionary<string, string> software = ConfigHelper.Read("Software");
            LoginUser.mysqlpath = Setting(software, "txtMySQLPath", LoginUser.mysqlpath);
            LoginUser.mysqldatapath = Setting(software, "txtMySQLDataPath", LoginUser.mysqldatapath);
            LoginUser.mysqlpwd = Setting(software, "txtMySQLPwd", LoginUser.mysqlpwd);
            LoginUser.navicatpath = Setting(software, "txtNavicatPath", LoginUser.navicatpath);
            LoginUser.cplatform = Setting(software, "cbCPlatform", LoginUser.cplatform);
            SoftwareOperator.WpsPath = Setting(software, "txtWPSPath", SoftwareOperator.WpsPath);
        }

        private static string Setting(Dictionary<string, string> settings, string name, string value)
        {
            string saved;
            return settings.TryGetValue(name, out saved) ? saved : value;
        }

        /// <summary>Points the campus server's helper at the server, database and account of the settings.</summary>
        public static void UpDateConnectionStrings()
        {
            DbHelperSQL.connectionString = "Data Source=" + LoginUser.lanip + ";Initial Catalog=" + LoginUser.database
                + ";User ID=" + LoginUser.userid + ";Password=" + LoginUser.pwd + ";";
        }
        #endregion

        #region 用户
        /// <summary>Creates the signed-in user's folder and the cache folder of the current major.</summary>
        public static void InitUserPath()
        {
            string name = IsCampus ? LoginUser.username : LoginUser.modelUser.user_name;
            LoginUser.user_fullpath = LoginUser.root_path + LoginUser.user_path + name + "\\";
            Directory.CreateDirectory(LoginUser.user_fullpath);
            Directory.CreateDirectory(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\");
        }

        /// <summary>
        /// After a personal login: the user's identity and folder, the first question type and the
        /// categories of the current major.
        /// </summary>
        public static void UserInfoProc(BackgroundWorker worker)
        {
            LoginUser.sysUseIdentity = LoginUser.modelUser.identity_id == 2 ? XNetEnums.LearnUserIdentityEnum.Teacher : XNetEnums.LearnUserIdentityEnum.Student;
            worker.ReportProgress(0, "正在创建用户目录...");
            InitUserPath();
            LoginUser.cur_tx = XNetEnums.StemTypeEnum.danxuan.ToString();
            worker.ReportProgress(0, "正在加载专业数据...");
            LoginUser.cur_category_id_list = GetFirstLevelCategoryIdList(LoginUser.cur_major_id);
            LoginUser.listCategory = GetMajorCategory(LoginUser.user_fullpath, LoginUser.cur_major_id) ?? DownCategoryData(LoginUser.cur_major_id, false);
            LoginUser.listBook = GetBookList();
            string first = LoginUser.cur_category_id_list.Split(',')[0];
            LoginUser.cur_category_id = first;
            if (first != "")
            {
                LoginUser.cur_first_level_category_id = int.Parse(first);
            }
        }

        /// <summary>
        /// Asks the cloud whether the user's account has signed in on another machine since this
        /// login; more than 0 means it has.
        /// </summary>
        public static int IsOtherLogined()
        {
            string result = XNetRequest.PostUrl(LoginUser.apiurl + "/tools/app_ajax.ashx?action=user_check_login",
                "user_id=" + LoginUser.modelUser.id + "&txtUserMac=" + XNetRequest.GetMACAddress());
            Msg msg = result == "" ? null : JsonHelper.JSONToObject<Msg>(result);
            return msg == null ? 0 : msg.status;
        }
        #endregion

        #region 专业与分类
        /// <summary>The majors of the major table (campus server or local file), apart from the NCRE ones.</summary>
        public static List<XNodeItem> GetMajorList()
        {
            return ToMajorNodes(MajorTable().Select("category_id<>" + NCREMajorCategory));
        }

        /// <summary>The NCRE majors, or null where there are none.</summary>
        public static List<XNodeItem> GetNCREMajorList()
        {
            List<XNodeItem> list = ToMajorNodes(MajorTable().Select("category_id=" + NCREMajorCategory));
            return list.Count > 0 ? list : null;
        }

        private static DataTable MajorTable()
        {
            return IsCampus ? new BLL.learn_major("spt_").GetList() : new BLL.sqlite_learn_major().GetList("");
        }

        private static List<XNodeItem> ToMajorNodes(DataRow[] rows)
        {
            List<XNodeItem> list = new List<XNodeItem>();
            foreach (DataRow dr in rows)
            {
                list.Add(new XNodeItem { id = Convert.ToInt32(dr["id"]), name = dr["title"].ToString(), display_name = dr["title"].ToString(), call_index = dr["call_index"].ToString() });
            }
            return list;
        }

        /// <summary>The ids of a major's first-level categories, comma-separated: its package list.</summary>
        public static string GetFirstLevelCategoryIdList(int majorId)
        {
            DataRow[] rows = MajorTable().Select("id=" + majorId);
            return rows.Length == 0 ? "" : Utils.DelFLComma(rows[0]["package_list"].ToString());
        }

        /// <summary>The category tree of a major saved in the user's folder by DownCategoryData, or null.</summary>
        public static List<XNodeItem> GetMajorCategory(string userPath, int majorId)
        {
            string file = userPath + "category_" + majorId + ".xc";
            return File.Exists(file) ? JsonHelper.JSONToObject<List<XNodeItem>>(FileHelper.GetTxtFile(file)) : null;
        }

        /// <summary>
        /// Builds the category tree of a major from the category table (campus server or local file):
        /// the first-level categories of its package list with their child categories, and saves it in
        /// the user's folder; a refresh also makes it the current tree.
        /// </summary>
        public static List<XNodeItem> DownCategoryData(int majorId, bool refresh)
        {
            List<XNodeItem> list = new List<XNodeItem>();
            foreach (string id in Utils.SplitString(GetFirstLevelCategoryIdList(majorId), ","))
            {
                sys_category model = IsCampus ? new BLL.sys_category("spt_", "learn_category").GetModel(int.Parse(id))
                    : new BLL.sqlite_sys_category("spt_", "learn_category").GetModel(int.Parse(id));
                if (model != null)
                {
                    list.Add(CategoryNode(model.id, model.parent_id, model.title, model.call_index, model.class_list));
                }
            }
            File.WriteAllText(LoginUser.user_fullpath + "category_" + majorId + ".xc", JsonHelper.ObjectToJSON(list));
            if (refresh)
            {
                LoginUser.listCategory = list;
            }
            return list;
        }

        /// <summary>The tutorials of the current major: one node a cache\专业\book\<number>.xps, the number as id.</summary>
        public static List<XNodeItem> GetBookList()
        {
            List<XNodeItem> list = new List<XNodeItem>();
            string path = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\book\\";
            foreach (string file in Directory.Exists(path) ? Directory.GetFiles(path, "*.xps") : new string[0])
            {
                string name = Path.GetFileNameWithoutExtension(file);
                int id;
                if (int.TryParse(name, out id))
                {
                    list.Add(new XNodeItem { id = id, name = name, display_name = name });
                }
            }
            list.Sort((a, b) => a.id.CompareTo(b.id));
            return list;
        }

        /// <summary>A category with its child categories, all levels down.</summary>
        private static XNodeItem CategoryNode(int id, int parentId, string title, string callIndex, string classList)
        {
            XNodeItem node = new XNodeItem { id = id, parent_id = parentId, title = title, name = title, display_name = title,
                call_index = callIndex, class_list = classList, children = new List<XNodeItem>() };
            DataTable children = IsCampus ? new BLL.sys_category("spt_", "learn_category").GetChildList(id, 0)
                : new BLL.sqlite_sys_category("spt_", "learn_category").GetChildList(id, 0);
            foreach (DataRow dr in children.Rows)
            {
                node.children.Add(CategoryNode(Convert.ToInt32(dr["id"]), id, dr["title"].ToString(), dr["call_index"].ToString(), dr["class_list"].ToString()));
            }
            return node;
        }
        #endregion

        #region 云端题库与试卷缓存
        /// <summary>
        /// The questions of one type (danxuan, duoxuan, panduan, jiexi) of the current major, as the
        /// cloud download saved them; an empty table before the first download.
        /// </summary>
        public static DataTable GetOnlineQuestionData(string tx)
        {
            return ReadCache(tx);
        }

        /// <summary>The papers of the current major, as CheckAndUpdateWindow saved them.</summary>
        public static DataTable GetOnlineTestData()
        {
            return ReadCache("test");
        }

        private static DataTable ReadCache(string name)
        {
            string file = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\" + name + ".xc";
            return File.Exists(file) ? JsonHelper.ToDataTable(FileHelper.GetTxtFile(file)) : new DataTable();
        }
        #endregion

        #region 本机MySQL服务
        /// <summary>The MySQL server process this program started, to be stopped again on exit.</summary>
        private static Process startedMySQL;

        /// <summary>Starts the local MySQL server the MySQL tasks are answered and scored on.</summary>
        public static void MySQLWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = StartMySQL();
        }

        public static void MySQLWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            AppConfigModel.AppLog.Log("运行状态：" + e.UserState);
        }

        public static void MySQLWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            AppConfigModel.AppLog.Log("运行状态：" + (e.Error != null ? e.Error.Message : e.Result));
        }

        public static void StartMySQLWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = StartMySQL();
        }

        public static void StartMySQLWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            AppConfigModel.AppLog.Log("运行状态：" + e.UserState);
        }

        public static void StartMySQLWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            AppConfigModel.AppLog.Log("运行状态：" + (e.Error != null ? e.Error.Message : e.Result));
        }

        /// <summary>Stops the MySQL server this program started, when MineVo closes.</summary>
        public static void CloseMySQLWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            RestoreMysqlService();
        }

        public static void CloseMySQLWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            AppConfigModel.AppLog.Log("运行状态：" + e.UserState);
        }

        public static void CloseMySQLWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            AppConfigModel.AppLog.Log("运行状态：MySQL已关闭");
        }

        /// <summary>Leaves the machine's MySQL as it was before this program: stops the server it started.</summary>
        public static void RestoreMysqlService()
        {
            lock (typeof(DataLoadHelper))
            {
                if (startedMySQL != null && !startedMySQL.HasExited)
                {
                    startedMySQL.Kill();
                }
                startedMySQL = null;
            }
        }

        /// <summary>
        /// Starts mysqld of the configured MySQL folder with the my.ini beside its data folder, unless a
        /// MySQL server (a service or a process) is running already.
        /// </summary>
        private static string StartMySQL()
        {
            lock (typeof(DataLoadHelper))
            {
                if (Process.GetProcessesByName("mysqld").Length > 0)
                {
                    return "MySQL已运行";
                }
                foreach (ServiceController service in ServiceController.GetServices())
                {
                    if (service.ServiceName.StartsWith("MySQL", StringComparison.OrdinalIgnoreCase) && service.Status == ServiceControllerStatus.Running)
                    {
                        return "MySQL服务已运行";
                    }
                }
                string mysqld = LoginUser.mysqlpath.TrimEnd('\\') + "\\mysqld.exe";
                if (!File.Exists(mysqld))
                {
                    return "未找到MySQL：" + mysqld;
                }
                string ini = LoginUser.mysqldatapath.Replace("\\Data\\", "\\") + "my.ini";
                startedMySQL = Process.Start(new ProcessStartInfo(mysqld, "\"--defaults-file=" + ini + "\"") { CreateNoWindow = true, UseShellExecute = false });
                return "MySQL已启动";
            }
        }
        #endregion

        #region 运行日志
        /// <summary>Sends the run log to the cloud with the user's id; a log the server took is started anew.</summary>
        public static void UploadLogWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string file = AppDomain.CurrentDomain.BaseDirectory + "applog.txt";
            if (!File.Exists(file) || LoginUser.modelUser == null)
            {
                return;
            }
            string result = XNetRequest.PostUrl(LoginUser.apiurl + "/tools/app_ajax.ashx?action=app_log",
                "user_id=" + LoginUser.modelUser.id + "&log=" + Uri.EscapeDataString(File.ReadAllText(file)));
            Msg msg = result == "" ? null : JsonHelper.JSONToObject<Msg>(result);
            if (msg != null && msg.status == 1)
            {
                File.WriteAllText(file, "");
            }
        }

        public static void UploadLogWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            AppConfigModel.AppLog.Log("运行状态：" + e.UserState);
        }

        public static void UploadLogWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            AppConfigModel.AppLog.Log("运行状态：日志上传" + (e.Error == null ? "完成" : "失败，" + e.Error.Message));
        }
        #endregion
    }
}
