using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using SymeTec.Common;
using SymeTec.Model;

namespace MineVo
{
    public static partial class DataLoadHelper
    {
        #region 题库与试卷列表
        /// <summary>
        /// Readies question rows of the current type for the lists and the basket, in place: pro_bar is
        /// 100 when the question's files (its picture, or an operation question's folder) are in the
        /// cache, else 0.
        /// </summary>
        public static DataTable ReDoQuestionData(DataTable dt)
        {
            if (!dt.Columns.Contains("pro_bar"))
            {
                dt.Columns.Add("pro_bar", typeof(int));
            }
            foreach (DataRow dr in dt.Rows)
            {
                string folder = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\" + LoginUser.cur_tx + "\\" + dr["id"].ToString() + "\\";
                string img = dt.Columns.Contains("img_url") ? dr["img_url"].ToString() : "";
                bool done = LoginUser.cur_tx == "jiexi" ? Directory.Exists(folder) : img == "" || File.Exists(folder + FileHelper.GetFileName(img));
                dr["pro_bar"] = done ? 100 : 0;
            }
            return dt;
        }

        /// <summary>
        /// Readies paper rows for PageTest's list, in place: tag "id#test_no#online|local" for the row's
        /// check box, UserIndetityList (公开, 班级 or 私有 by the is_show bits 16 and 128) and pro_bar (100
        /// when the paper's folder is in the cache, else 0).
        /// </summary>
        public static DataTable ReDoTestData(DataTable dt)
        {
            foreach (string column in new string[] { "tag", "UserIndetityList" })
            {
                if (!dt.Columns.Contains(column))
                {
                    dt.Columns.Add(column, typeof(string));
                }
            }
            if (!dt.Columns.Contains("pro_bar"))
            {
                dt.Columns.Add("pro_bar", typeof(int));
            }
            string source = LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Online ? "online" : "local";
            foreach (DataRow dr in dt.Rows)
            {
                dr["tag"] = dr["id"].ToString() + "#" + dr["test_no"].ToString() + "#" + source;
                int is_show = dt.Columns.Contains("is_show") ? Convert.ToInt32(dr["is_show"]) : 0;
                dr["UserIndetityList"] = (is_show & 16) == 16 ? "公开" : (is_show & 128) == 128 ? "班级" : "私有";
                dr["pro_bar"] = Directory.Exists(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + dr["test_no"].ToString() + "\\") ? 100 : 0;
            }
            return dt;
        }

        /// <summary>
        /// The current major's papers in the local file, every column, newest first; source "mytest"
        /// keeps the user's own papers, "test" all of them.
        /// </summary>
        public static DataTable GetLocalTestFullData(string source)
        {
            DataTable dt = new BLL.sqlite_learn_test("spt_").GetAllList().Tables[0];
            string filter = "major_id=" + LoginUser.cur_major_id;
            if (source == "mytest")
            {
                filter += " and user_id=" + LoginUser.modelUser.id;
            }
            DataTable result = dt.Clone();
            foreach (DataRow dr in dt.Select(filter, "update_time desc"))
            {
                result.ImportRow(dr);
            }
            return result;
        }

        /// <summary>GetLocalTestFullData's papers readied for PageTest's list (ReDoTestData).</summary>
        public static DataTable GetLocalTestData(string source)
        {
            return ReDoTestData(GetLocalTestFullData(source));
        }

        /// <summary>The campus server's papers, newest first.</summary>
        public static DataTable GetLanTestData()
        {
            int total;
            return new BLL.learn_test("spt_").GetList(0, int.MaxValue, 1, "", "update_time desc", out total).Tables[0];
        }

        /// <summary>
        /// Loads the cloud lists of the current major that CheckAndUpdateWindow brings up to date: the
        /// questions of each type and the papers; a list not saved yet is an empty table.
        /// </summary>
        public static void CacheLoader()
        {
            LoginUser.danxuanOnlineDT = GetOnlineQuestionData("danxuan") ?? new DataTable();
            LoginUser.duoxuanOnlineDT = GetOnlineQuestionData("duoxuan") ?? new DataTable();
            LoginUser.panduanOnlineDT = GetOnlineQuestionData("panduan") ?? new DataTable();
            LoginUser.jiexiOnlineDT = GetOnlineQuestionData("jiexi") ?? new DataTable();
            LoginUser.testOnlineDT = GetOnlineTestData() ?? new DataTable();
        }
        #endregion

        #region 用户级别
        /// <summary>
        /// Re-reads from the cloud the majors a personal user has bought (VIP), as BuyWindow lists them,
        /// so that the lists' VIP rules follow a purchase made since the login; without an answer
        /// LoginUser.listOrderMajor stays as it is. Campus users keep their school's licence.
        /// </summary>
        public static void ChkUserLevel()
        {
            if (IsCampus)
            {
                return;
            }
            string reply = XNetRequest.PostUrl(LoginUser.apiurl + "/tools/app_ajax.ashx?action=mypackagelist&identity_id=1&user_id=" + LoginUser.modelUser.id, "");
            if (reply != "")
            {
                LoginUser.listOrderMajor = JsonHelper.JSONToObject<List<learn_order_major>>(reply);
            }
        }
        #endregion

        #region 云端班级
        /// <summary>The cloud classes (organisations) the user keeps, as tree nodes named by their title.</summary>
        public static List<XNodeItem> GetOnlineOrgData(int userId)
        {
            return OrgNodes(PostLearn("app_user_org_list", "txtUserId=" + userId));
        }

        /// <summary>The cloud classes a paper is shared with (orglist: "3,7").</summary>
        public static List<XNodeItem> GetOnlineTestOrgData(string orglist)
        {
            return OrgNodes(PostLearn("app_test_org_list", "txtOrgList=" + orglist));
        }

        /// <summary>The papers shared with a cloud class (test_no, title ...), empty without an answer.</summary>
        public static DataTable GetOnlineOrgTestData(int orgId)
        {
            return JsonHelper.ToDataTable(PostLearn("app_org_test_list", "txtOrgId=" + orgId));
        }

        /// <summary>The students of a cloud class (id, name, user_name ...), empty without an answer.</summary>
        public static DataTable GetOnlineStudentData(int orgId)
        {
            return JsonHelper.ToDataTable(PostLearn("app_org_student_list", "txtOrgId=" + orgId));
        }

        /// <summary>The scores of a class's students in a paper (name, sex, score_danxuan ... score_total), empty without an answer.</summary>
        public static DataTable GetOnlineTestResultData(string testNo, int orgId)
        {
            return JsonHelper.ToDataTable(PostLearn("app_org_testresult_list", "txtTestNo=" + testNo + "&txtOrgId=" + orgId));
        }

        private static string PostLearn(string action, string formData)
        {
            return XNetRequest.PostUrl(LoginUser.apiurl + "/tools/learn_ajax.ashx?action=" + action, formData);
        }

        private static List<XNodeItem> OrgNodes(string reply)
        {
            List<XNodeItem> list = reply == "" ? new List<XNodeItem>() : JsonHelper.JSONToObject<List<XNodeItem>>(reply);
            foreach (XNodeItem item in list)
            {
                item.display_name = item.title;
            }
            return list;
        }
        #endregion
    }
}
