/*
 * Reads the campus server's tasks, class tree and users for the teacher's pages through the
 * server's BLL classes. GetLanTaskData adds display columns to each task row. GetLanClassData
 * builds a two-level tree of grades and their classes with ClassNode. GetLanUserData turns a
 * comma-separated id list into a where clause of class_list matches.
 */
using System.Collections.Generic;
using System.Data;
using SymeTec.Common;
using SymeTec.Model;

namespace MineVo
{
    /// <summary>
    /// The campus server's tasks, classes and users, as the teacher's pages show them.
    /// </summary>
    public static partial class DataLoadHelper
    {
        /// <summary>
        /// The first page (20, newest first) of the campus tasks as PageTask lists them, with its display columns.
        /// </summary>
        public static DataTable GetLanTaskData()
        {
            int totalCount;
            string condition = string.Empty;
            // Teachers see only the tasks of the current major; any other identity gets no major
            // filter.
            if (LoginUser.sysUseIdentity == XNetEnums.LearnUserIdentityEnum.Teacher)
            {
                condition = " and major_id=" + LoginUser.cur_major_id;
            }
            DataTable dt = new MineVo.BLL.learn_task("spt_").GetList(1, 20, 1, condition, "update_time desc", out totalCount).Tables[0];
            dt.Columns.Add("allow_class_name", typeof(string));
            dt.Columns.Add("str_allow_view_answer", typeof(string));
            dt.Columns.Add("str_add_time", typeof(string));
            dt.Columns.Add("str_update_time", typeof(string));

            MineVo.BLL.sys_category bll = new MineVo.BLL.sys_category("spt_", "learn_class");
            foreach (DataRow row in dt.Rows)
            {
                row["allow_class_name"] = bll.GetTitleList(Utils.DelFLComma(row["allow_class_list"].ToString()));
                // allow_view_answer holds bit flags: 1 means "作答时" and 2 means "交卷后". For example,
                // 3 gives "作答时、交卷后" and 0 gives "无". A positive value with neither bit set gives
                // an empty string.
                int allow_view_answer = int.Parse(row["allow_view_answer"].ToString());
                List<string> views = new List<string>();
                if ((allow_view_answer & 1) == 1)
                {
                    views.Add("作答时");
                }
                if ((allow_view_answer & 2) == 2)
                {
                    views.Add("交卷后");
                }
                row["str_allow_view_answer"] = allow_view_answer > 0 ? string.Join("、", views.ToArray()) : "无";
                // Dates become eight digits (year, month, day); a DBNull value formats as an empty
                // string.
                row["str_add_time"] = string.Format("{0:yyyyMMdd}", row["add_time"]);
                row["str_update_time"] = string.Format("{0:yyyyMMdd}", row["update_time"]);
            }
            return dt;
        }

        /// <summary>
        /// The class tree: grades (first layer) with their classes of the current major.
        /// </summary>
        public static List<XNodeItem> GetLanClassData()
        {
            List<XNodeItem> list = new List<XNodeItem>();
            MineVo.BLL.sys_category bll = new MineVo.BLL.sys_category("spt_", "learn_class");
            foreach (DataRow row in bll.GetLayerList(-1, 1).Rows)
            {
                XNodeItem grade = ClassNode(row);
                // Grades open expanded. Their children are only the classes of the current major.
                grade.is_expanded = true;
                grade.children = new List<XNodeItem>();
                foreach (DataRow child in bll.GetChildList(grade.id, LoginUser.cur_major_id).Rows)
                {
                    grade.children.Add(ClassNode(child));
                }
                list.Add(grade);
            }
            return list;
        }

        private static XNodeItem ClassNode(DataRow row)
        {
            XNodeItem item = new XNodeItem();
            // int.Parse throws on an empty or non-numeric id or parent_id.
            item.id = int.Parse(row["id"].ToString());
            item.parent_id = int.Parse(row["parent_id"].ToString());
            item.name = row["title"].ToString();
            item.display_name = item.name;
            item.call_index = row["call_index"].ToString();
            item.class_list = row["class_list"].ToString();
            return item;
        }

        /// <summary>
        /// Campus users of one identity (1 student, 2 teacher) in the given classes or grades (ids comma-separated), newest first.
        /// </summary>
        public static DataTable GetLanUserData(int identity_id, string category_ids)
        {
            List<string> classes = new List<string>();
            foreach (string id in Utils.SplitString(category_ids, ","))
            {
                // Each id is parsed as an integer, so a non-numeric entry throws. Id 7 gives
                // "class_list like '%,7,%'", which matches a list such as ",3,7," but not ",17,".
                classes.Add("class_list like '%," + int.Parse(id) + ",%'");
            }
            string where = "identity_id=" + identity_id;
            // When the split yields no ids, there is no class filter and every user of that
            // identity is returned.
            if (classes.Count > 0)
            {
                where += " and (" + string.Join(" or ", classes.ToArray()) + ")";
            }
            return new MineVo.BLL.learn_users("spt_").GetList(0, where, "id desc").Tables[0];
        }
    }
}
