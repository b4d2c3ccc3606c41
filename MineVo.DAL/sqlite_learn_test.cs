/*
 * Manages test papers stored in SQLite, named by the prefix plus "learn_test", looked up by
 * numeric id or by test_no. Full records use learn_test_full, while GetEasyModel fills the lighter
 * learn_test with a fixed set of columns. Category filtering matches the category id inside a
 * comma-bounded class_list. The private Select builds the shared filter text, which top-N and
 * paged reads then order and limit. Helpers cover view counts, update times and building the
 * answer XML from question ids.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Text;
using MineVo.DBUtility;
using SymeTec.Common;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:learn_test
    /// </summary>
    public class sqlite_learn_test
    {
        private string databaseprefix;
        private string database;

        public sqlite_learn_test(string _databaseprefix)
        {
            databaseprefix = _databaseprefix;
            database = _databaseprefix + "learn_test";
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            return DbHelperSQLite.Exists("select count(1) from " + database + " where id=@id", new SQLiteParameter("@id", id));
        }
        /// <summary>
        /// 试卷编号是否存在
        /// </summary>
        public bool Exists(string test_no)
        {
            return DbHelperSQLite.Exists("select count(1) from " + database + " where test_no=@test_no", new SQLiteParameter("@test_no", test_no));
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(SymeTec.Model.learn_test_full model)
        {
            // Inserts the full model through ModelRow and returns its result.
            return ModelRow.Insert(database, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(SymeTec.Model.learn_test_full model)
        {
            // The row is matched on model.id.
            return ModelRow.Update(database, model, model.id);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            return DbHelperSQLite.ExecuteSql("delete from " + database + " where id=@id", new SQLiteParameter("@id", id)) > 0;
        }
        /// <summary>
        /// 根据试卷编号删除一条数据
        /// </summary>
        public bool Delete(string test_no)
        {
            // Removes every row with this test_no; returns true if any was deleted.
            return DbHelperSQLite.ExecuteSql("delete from " + database + " where test_no=@test_no", new SQLiteParameter("@test_no", test_no)) > 0;
        }
        /// <summary>
        /// 批量删除数据
        /// </summary>
        public bool DeleteList(string idlist)
        {
            // idlist is passed through Utils.DelFLComma and inlined into "in (...)", so it must be
            // a comma-separated list of numeric ids.
            return DbHelperSQLite.ExecuteSql("delete from " + database + " where id in (" + Utils.DelFLComma(idlist) + ")") > 0;
        }
        /// <summary>
        /// 得到一个简单对象实体
        /// </summary>
        public SymeTec.Model.learn_test GetEasyModel(string test_no)
        {
            // Only the listed columns are read, and they are mapped into the lighter learn_test
            // model.
            DataTable dt = DbHelperSQLite.Query("select id,title,description,danxuan,startTime,endTime,is_show,is_repeat,copies,sort_id,add_time from "
                + database + " where test_no=@test_no limit 1", new SQLiteParameter("@test_no", test_no)).Tables[0];
            return dt.Rows.Count > 0 ? ModelRow.ToModel<SymeTec.Model.learn_test>(dt.Rows[0]) : null;
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.learn_test_full GetModel(int id)
        {
            return FirstModel(" where id=@id", new SQLiteParameter("@id", id));
        }
        /// <summary>
        /// 根据试卷编号得到一个对象实体
        /// </summary>
        public SymeTec.Model.learn_test_full GetModel(string test_no)
        {
            return FirstModel(" where test_no=@test_no", new SQLiteParameter("@test_no", test_no));
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // Blank strWhere returns all rows; no order is applied.
            return DbHelperSQLite.Query("select * from " + database + (strWhere.Trim() != "" ? " where " + strWhere : ""));
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, int category_id, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder(Select(category_id, strWhere));
            strSql.Append(" order by " + filedOrder);
            if (Top > 0)
            {
                strSql.Append(" limit " + Top);
            }
            // @class_list is always supplied, but the SQL uses it only when category_id is above
            // 0.
            return DbHelperSQLite.Query(strSql.ToString(), new SQLiteParameter("@class_list", "%," + category_id + ",%"));
        }
        /// <summary>
        /// 获得查询分页数据
        /// </summary>
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            string strSql = Select(category_id, strWhere);
            // One parameter object is reused for the count and the page query.
            SQLiteParameter class_list = new SQLiteParameter("@class_list", "%," + category_id + ",%");
            recordCount = Convert.ToInt32(DbHelperSQLite.GetSingle(PagingHelper.CreateCountingSql(strSql), class_list));
            return DbHelperSQLite.Query(PagingHelper.CreatePagingSqlite(recordCount, pageSize, pageIndex, strSql, filedOrder), class_list);
        }
        /// <summary>
        /// 修改一列数据
        /// </summary>
        public int UpdateField(int id, string strValue)
        {
            return DbHelperSQLite.ExecuteSql("update " + database + " set " + strValue + " where id=@id", new SQLiteParameter("@id", id));
        }
        /// <summary>
        /// 根据试卷编号修改一列数据
        /// </summary>
        public int UpdateField(string test_no, string strValue)
        {
            return DbHelperSQLite.ExecuteSql("update " + database + " set " + strValue + " where test_no=@test_no", new SQLiteParameter("@test_no", test_no));
        }
        /// <summary>
        /// 浏览次数加一并返回
        /// </summary>
        public int GetClick(int id)
        {
            // Two statements run in sequence: the increment first, then a read of the new value.
            DbHelperSQLite.ExecuteSql("update " + database + " set click=click+1 where id=@id", new SQLiteParameter("@id", id));
            object obj = DbHelperSQLite.GetSingle("select click from " + database + " where id=@id", new SQLiteParameter("@id", id));
            // Returns 0 when no row has this id.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }
        /// <summary>
        /// 试题编号转为答题XML
        /// </summary>
        public string ToXML(string strQuestionId)
        {
            // "3,5" becomes <qs><q q_id="3" q_sc="" /><q q_id="5" q_sc="" /></qs>, with q_sc left
            // empty.
            StringBuilder sb = new StringBuilder("<qs>");
            foreach (string id in Utils.SplitString(strQuestionId, ","))
            {
                sb.AppendFormat("<q q_id=\"{0}\" q_sc=\"\" />", id);
            }
            sb.Append("</qs>");
            return sb.ToString();
        }
        /// <summary>
        /// 统计个数
        /// </summary>
        public int Count()
        {
            // Counts every row in the table.
            return Convert.ToInt32(DbHelperSQLite.GetSingle("select count(1) from " + database));
        }
        /// <summary>
        /// 某分类下的试卷编号
        /// </summary>
        public DataTable GetIdList(int category_id)
        {
            // Matches papers whose class_list contains ",category_id,", so papers in subcategories
            // are included.
            return DbHelperSQLite.Query("select id from " + database + " where class_list like @class_list", new SQLiteParameter("@class_list", "%," + category_id + ",%")).Tables[0];
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? GetUpdateTime(int id)
        {
            // A null result gives null; any value that is not a DateTime makes the cast throw.
            return (DateTime?)DbHelperSQLite.GetSingle("select update_time from " + database + " where id=@id", new SQLiteParameter("@id", id));
        }
        /// <summary>
        /// 官方试卷的最后更新时间
        /// </summary>
        public DateTime MaxDateTime()
        {
            // Only rows with id up to 100000000 take part in the maximum.
            return Convert.ToDateTime(DbHelperSQLite.GetSingle("select max(update_time) from " + database + " where id<=100000000"));
        }

        private string Select(int category_id, string strWhere)
        {
            // "where 1=1" lets each optional condition start with "and".
            StringBuilder strSql = new StringBuilder("select * from " + database + " where 1=1");
            if (category_id > 0)
            {
                strSql.Append(" and class_list like @class_list");
            }
            if (strWhere.Trim() != "")
            {
                // The parentheses keep an "or" in strWhere from escaping the category filter.
                strSql.Append(" and (" + strWhere + ")");
            }
            return strSql.ToString();
        }

        private SymeTec.Model.learn_test_full FirstModel(string where, params SQLiteParameter[] parameters)
        {
            // Returns null when no row matches.
            DataTable dt = DbHelperSQLite.Query("select * from " + database + where + " limit 1", parameters).Tables[0];
            return dt.Rows.Count > 0 ? ModelRow.ToModel<SymeTec.Model.learn_test_full>(dt.Rows[0]) : null;
        }
    }
}
