/*
 * Reads and writes rows of a SQL Server table of test results, whose name is the constructor's
 * prefix followed by "learn_test_result". Inserts and updates hand the model to SqlModelRow, while
 * single-row lookups share FirstModel, which takes the top row and maps it with ModelRow.ToModel.
 * List queries build their SQL by joining the caller's condition and order text onto the table
 * name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MineVo.DBUtility;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:learn_test_result (校园服务器)
    /// </summary>
    public class learn_test_result
    {
        private string database;

        public learn_test_result(string _databaseprefix)
        {
            // The full table name is built once here, and every query in the class uses it.
            database = _databaseprefix + "learn_test_result";
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(SymeTec.Model.learn_test_result model)
        {
            return SqlModelRow.Insert(database, model, false);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(SymeTec.Model.learn_test_result model)
        {
            // The update is keyed on model.id, not on result_no.
            return SqlModelRow.Update(database, model, model.id);
        }
        /// <summary>
        /// 根据成绩编号删除一条数据
        /// </summary>
        public bool Delete(string result_no)
        {
            // Returns true when at least one row is deleted; every row sharing the result_no is
            // removed.
            return DbHelperSQL.ExecuteSql("delete from " + database + " where result_no=@result_no", new SqlParameter("@result_no", result_no)) > 0;
        }
        /// <summary>
        /// 根据成绩编号得到一个对象实体
        /// </summary>
        public SymeTec.Model.learn_test_result GetModel(string result_no)
        {
            return FirstModel(" where result_no=@result_no", new SqlParameter("@result_no", result_no));
        }
        /// <summary>
        /// 某任务中某学员某试卷的成绩
        /// </summary>
        public SymeTec.Model.learn_test_result GetModel(int task_id, string test_no, int user_id)
        {
            // Ordering by id descending makes FirstModel's top 1 return the newest result when a
            // learner has several for the same task and paper.
            return FirstModel(" where task_id=@task_id and test_no=@test_no and user_id=@user_id order by id desc",
                new SqlParameter("@task_id", task_id), new SqlParameter("@test_no", test_no), new SqlParameter("@user_id", user_id));
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // Top 0 leaves out the top clause, so every matching row comes back in id order.
            return GetList(0, strWhere, "id asc");
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            // A Top of zero or less adds no limit; Top=5 gives "select top 5 * from ...".
            StringBuilder strSql = new StringBuilder("select " + (Top > 0 ? "top " + Top + " " : "") + "* from " + database);
            // strWhere must not be null, because Trim would throw; blank text adds no where
            // clause.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by " + filedOrder);
            return DbHelperSQL.Query(strSql.ToString());
        }
        /// <summary>
        /// 获得用户的考试列表 (试卷名称 as title)
        /// </summary>
        public DataSet GetList(int user_id, string filedOrder)
        {
            // Every column is returned, plus a copy of test_title named title.
            return DbHelperSQL.Query("select *, test_title as title from " + database + " where user_id=@user_id order by " + filedOrder, new SqlParameter("@user_id", user_id));
        }
        /// <summary>
        /// 成绩状态(无成绩为0)
        /// </summary>
        public int GetStatus(string strWhere)
        {
            // strWhere always follows "where", so it must be a non-empty condition; max picks the
            // highest status among the matching rows.
            object obj = DbHelperSQL.GetSingle("select max(status) from " + database + " where " + strWhere);
            // A null from GetSingle becomes 0, matching "no result".
            return obj == null ? 0 : Convert.ToInt32(obj);
        }
        /// <summary>
        /// 修改一列数据
        /// </summary>
        public int UpdateField(int id, string strValue)
        {
            // strValue is a raw set clause such as "status=1"; the return value is the count of
            // affected rows.
            return DbHelperSQL.ExecuteSql("update " + database + " set " + strValue + " where id=@id", new SqlParameter("@id", id));
        }

        private SymeTec.Model.learn_test_result FirstModel(string where, params SqlParameter[] parameters)
        {
            // The where text must begin with a space, as the callers' " where ..." strings do; no
            // match yields null.
            DataTable dt = DbHelperSQL.Query("select top 1 * from " + database + where, parameters).Tables[0];
            return dt.Rows.Count > 0 ? ModelRow.ToModel<SymeTec.Model.learn_test_result>(dt.Rows[0]) : null;
        }
    }
}
