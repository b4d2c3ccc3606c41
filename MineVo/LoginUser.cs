using System.Collections.Generic;
using System.Data;
using SymeTec.Common;
using SymeTec.Model;

namespace MineVo
{
    /// <summary>
    /// The state of the signed-in user and of the running program, shared by all windows.
    /// DataLoadHelper.PrepareForLogin fills the paths; the login windows fill the rest.
    /// </summary>
    public static class LoginUser
    {
        public static string cur_version = "";
        public static string root_path = "";
        public static string user_path = "\\MineVoUserData\\Users\\";
        public static string visitor_path = "\\MineVoUserData\\Visitor\\";
        public static string user_fullpath = "";
        public static string user_workpath = "";
        public static string cache_path = "";
        public static string localdb = "\\MineVoUserData\\AppData\\db_spt_1_0_0_27.db";

        // Servers: the cloud, and the campus server (SQL Server) with its FTP service.
        public static string apiurl = "";
        public static string lanip = "";
        public static string database = "";
        public static string userid = "";
        public static string pwd = "";
        public static string ftpport = "21";
        public static string schoolname = "";

        // Supporting software: C platform ("0" Dev-C++, "1" VC Express), local MySQL, Navicat.
        public static string cplatform = "0";
        public static string mysqlpath = "";
        public static string mysqldatapath = "";
        public static string mysqlpwd = "";
        public static string navicatpath = "";

        public static string username = "";
        public static string password = "";
        public static XNetEnums.LearnUserTypeEnum sysUserType;
        public static XNetEnums.LearnDataSourceEnum sysDataSource;
        public static XNetEnums.LearnUserIdentityEnum sysUseIdentity;
        public static MineVo.SModel.learn_users stuModel;
        public static users modelUser;
        public static List<learn_order_major> listOrderMajor = new List<learn_order_major>();

        public static int cur_major_id;
        public static string cur_major_title = "";
        public static string cur_major_callindex = "";
        public static int cur_first_level_category_id;
        public static string cur_category_id = "";
        public static string cur_category_id_list = "";
        public static string cur_tx = "danxuan";
        public static string cur_test_source = "test";
        public static learn_task cur_task;
        public static XNodeItem cur_xnodeitem;
        public static List<XNodeItem> listCategory;
        public static List<XNodeItem> listBook;
        /// <summary>1 while a test is being taken.</summary>
        public static int status;
        /// <summary>The home window (IndexWindow); kept as object so that this state loads where WPF is absent.</summary>
        public static object IndexWindow;

        // Question and paper lists, cached per source, and the question basket.
        public static DataTable danxuanOnlineDT, duoxuanOnlineDT, panduanOnlineDT, jiexiOnlineDT, questionOnlineDT, testOnlineDT;
        public static DataTable danxuanDT, duoxuanDT, panduanDT, jiexiDT, questionDT;
        public static DataTable danxuanLanDT, duoxuanLanDT, panduanLanDT, jiexiLanDT, questionLanDT, testLanDT, taskLanDT;
        public static DataTable testLocalDT, resultDT;
        public static DataTable danxuanBasket, duoxuanBasket, panduanBasket, jiexiBasket, exerBasket;
    }
}
