/*
 * Data access for the jiexi question table on SQL Server. Questions are filed under categories
 * through class_list, a comma-wrapped id list that each category filter matches with a LIKE
 * pattern. CreateTest reads a plan's JSON and calls GetRndList once per entry to draw random
 * questions. It then merges the rows into one table with decrypted content and the plan's scores.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MineVo.DBUtility;
using SymeTec.Common;
using SymeTec.Model;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:learn_question_jiexi (校园服务器;试题按云端ID同步)
    /// </summary>
    public class learn_question_jiexi
    {
        private string database;

        public learn_question_jiexi(string _databaseprefix)
        {
            database = _databaseprefix + "learn_question_jiexi";
        }
        /// <summary>
        /// 增加一条数据(保留云端ID)
        /// </summary>
        public int Add(SymeTec.Model.learn_question_jiexi_full model)
        {
            // Keeps the synced id: the model's id is inserted as given and returned.
            return SqlModelRow.Insert(database, model, true);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(SymeTec.Model.learn_question_jiexi_full model)
        {
            return SqlModelRow.Update(database, model, model.id);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            return DbHelperSQL.ExecuteSql("delete from " + database + " where id=@id", new SqlParameter("@id", id)) > 0;
        }
        /// <summary>
        /// 后台分页-全字段查询
        /// </summary>
        public DataTable GetListFull(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder("select * from " + database + " where 1=1");
            if (category_id > 0)
            {
                // The pattern "%,5,%" matches a class_list such as ",1,5,12,". The pattern "%,2,%"
                // does not match ",12,", because each id must sit between commas.
                strSql.Append(" and class_list like @class_list");
            }
            // strWhere must be non-null. A blank one adds nothing; otherwise it is joined with "
            // and " and not wrapped in parentheses.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            // The same SQL text and pattern feed both the count and the paged query, so
            // recordCount matches the paged set; the parameter is bound even when the pattern is
            // unused.
            recordCount = Convert.ToInt32(DbHelperSQL.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString()), new SqlParameter("@class_list", "%," + category_id + ",%")));
            return DbHelperSQL.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder), new SqlParameter("@class_list", "%," + category_id + ",%")).Tables[0];
        }
        /// <summary>
        /// 组卷-按组卷方案各分类的解析题数随机取题,返回试题表、试题ID列表和标准分合计
        /// </summary>
        public DataTable CreateTest(SymeTec.Model.learn_test_config model, string where, out string strXuan, out int jiexi_standard_score)
        {
            StringBuilder strXuanid = new StringBuilder();
            jiexi_standard_score = 0;
            DataTable dt1 = new DataTable();
            // Each entry of config_json gives a category, how many jiexi questions to draw and the
            // score per question.
            List<learn_test_config_tx> lcTCTx = JsonHelper.JSONToObject<List<learn_test_config_tx>>(model.config_json);
            for (int i = 0; i < lcTCTx.Count; i++)
            {
                int standard_score = lcTCTx[i].jiexi_standard_score;
                // wrong is passed empty, so is_from 1 applies no id filter, and is_from 0 excludes
                // only the jiexi_done ids.
                DataTable new_dt = GetRndList(lcTCTx[i].category_id, model.jiexi_done, "", lcTCTx[i].jiexi_total, where, model.is_from).Tables[0];
                if (i == 0)
                {
                    // The first result's schema is copied once and later categories add rows to
                    // it, so with no entries the table has no columns.
                    dt1 = new_dt.Clone();
                }
                foreach (DataRow row in new_dt.Rows)
                {
                    DataRow drTemp = dt1.Rows.Add(row.ItemArray);
                    // content_details is returned decrypted, and standard_score is overwritten
                    // with the plan's per-question score.
                    drTemp["content_details"] = DESEncrypt.Decrypt(row["content_details"].ToString());
                    drTemp["standard_score"] = standard_score;
                    strXuanid.AppendFormat("{0},", row["id"]);
                    // Example: entries of 3 questions at 10 and 2 questions at 5 give 40 when all
                    // are found; fewer available rows give a lower total.
                    jiexi_standard_score += standard_score;
                }
            }
            strXuan = Utils.DelLastComma(strXuanid.ToString());
            return dt1;
        }
        /// <summary>
        /// 随机取N条数据--'未做题目'优先 done:已做。 wrong:错题; from=0没做 1错题 2指定试卷
        /// </summary>
        public DataSet GetRndList(int category_id, string done, string wrong, int n, string where, int from = 0)
        {
            string str_done = SafeIdList(Utils.DelFLComma(done));
            string str_wrong = SafeIdList(Utils.DelFLComma(wrong));
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select top " + n + " id,content,category_id,content_details,element_type,software,su_cai_a,su_cai_b,yang_zhang,json_score_point,answer,standard_score,score,status,is_show,difficulty,sort_id,user_name,admin_name,add_time,update_time,category_title,class_list");
            strSql.Append(" from " + database + " where id>0");
            if (category_id > 0)
            {
                strSql.Append(" and class_list like @class_list");
            }
            // from 0 excludes both done and wrong ids, and from 1 keeps only wrong ids, or all ids
            // if wrong is empty. Any other value applies neither list.
            if (from == 0)
            {
                if (!string.IsNullOrEmpty(str_done))
                {
                    strSql.Append(" and id not in(" + str_done + ")");
                }
                if (!string.IsNullOrEmpty(str_wrong))
                {
                    strSql.Append(" and id not in(" + str_wrong + ")");
                }
            }
            else if (from == 1)
            {
                if (!string.IsNullOrEmpty(str_wrong))
                {
                    strSql.Append(" and id in(" + str_wrong + ")");
                }
            }
            if (where != "")
            {
                strSql.Append(" and (" + where + ")");
            }
            // newid() orders rows randomly, so top n returns n random matches, or fewer if fewer
            // exist.
            strSql.Append(" order by newid()");
            return DbHelperSQL.Query(strSql.ToString(), new SqlParameter("@class_list", "%," + category_id + ",%"));
        }
        /// <summary>
        /// 分类下的ID列表
        /// </summary>
        public DataTable GetIdList(int category_id)
        {
            return DbHelperSQL.Query("select id from " + database + " where class_list like @class_list", new SqlParameter("@class_list", "%," + category_id + ",%")).Tables[0];
        }

        private static string SafeIdList(string idlist)
        {
            List<string> ids = new List<string>();
            foreach (string s in Utils.SplitString(idlist, ","))
            {
                int val;
                // Entries are trimmed and re-formatted as ints, so "3, x,05" becomes "3,5"; only
                // parsed ints reach the id lists.
                if (int.TryParse(s.Trim(), out val))
                {
                    ids.Add(val.ToString());
                }
            }
            return string.Join(",", ids.ToArray());
        }
    }
}
