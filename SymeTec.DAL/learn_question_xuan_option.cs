/*
 * Reads the undeleted options of one choice question from a single table and turns each row into a
 * model object. The table name is fixed when the object is built, and each call to GetList runs
 * one query for one question.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MineVo.DBUtility;

namespace SymeTec.DAL
{
    /// <summary>
    /// 数据访问类:选择题选项 (table prefix + table, e.g. net_learn_question_danxuan_option)
    /// </summary>
    public class learn_question_xuan_option
    {
        private string database;

        public learn_question_xuan_option(string databaseprefix, string table)
        {
            // The table name is joined here once and pasted into every SQL text; only the question
            // id travels as a parameter.
            database = databaseprefix + table;
        }
        /// <summary>
        /// 某题未删除的选项
        /// </summary>
        public List<SymeTec.Model.learn_question_xuan_option> GetList(int question_id)
        {
            List<SymeTec.Model.learn_question_xuan_option> list = new List<SymeTec.Model.learn_question_xuan_option>();
            // Rows come ordered by sort_id, and option_id breaks ties between options with the
            // same sort_id; rows whose is_del is not 0 are left out.
            DataTable dt = DbHelperSQL.Query("select * from " + database + " where question_id=@question_id and is_del=0 order by sort_id,option_id",
                new SqlParameter("@question_id", question_id)).Tables[0];
            foreach (DataRow row in dt.Rows)
            {
                SymeTec.Model.learn_question_xuan_option model = new SymeTec.Model.learn_question_xuan_option();
                // Numeric columns are parsed from their text form, so a NULL in any of them gives
                // an empty string, int.Parse throws, and the whole read fails.
                model.option_id = int.Parse(row["option_id"].ToString());
                model.question_id = int.Parse(row["question_id"].ToString());
                model.title = row["title"].ToString();
                model.sort_id = int.Parse(row["sort_id"].ToString());
                model.is_correct = int.Parse(row["is_correct"].ToString());
                model.is_del = int.Parse(row["is_del"].ToString());
                list.Add(model);
            }
            return list;
        }
    }
}
