/*
 * Manages the major table in SQLite, named by the prefix plus "learn_major". Inserts and updates
 * go through ModelRow, and reads use "limit" where SQL Server uses "top". One row flagged
 * is_default=1 serves as the default, found by GetDefaultModel and reset for all rows by
 * ClearDefault. Paged reads count the filtered rows and then fetch one page built by
 * PagingHelper.CreatePagingSqlite.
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
    /// 数据访问类:learn_major
    /// </summary>
    public class sqlite_learn_major
    {
        private string database;

        public sqlite_learn_major(string _databaseprefix)
        {
            database = _databaseprefix + "learn_major";
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            return DbHelperSQLite.Exists("select count(1) from " + database + " where id=@id", new SQLiteParameter("@id", id));
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(SymeTec.Model.learn_major model)
        {
            // Returns whatever ModelRow.Insert reports for the new row.
            return ModelRow.Insert(database, model);
        }
        /// <summary>
        /// 修改一列数据
        /// </summary>
        public void UpdateField(int id, string strValue)
        {
            // strValue is a raw set clause such as "is_default=1".
            DbHelperSQLite.ExecuteSql("update " + database + " set " + strValue + " where id=@id", new SQLiteParameter("@id", id));
        }
        /// <summary>
        /// 清除默认
        /// </summary>
        public void ClearDefault()
        {
            // Clears the flag on every row; calling UpdateField on one id afterwards leaves a
            // single default.
            DbHelperSQLite.ExecuteSql("update " + database + " set is_default=0");
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(SymeTec.Model.learn_major model)
        {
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
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.learn_major GetModel(int id)
        {
            return FirstModel(" where id=@id", new SQLiteParameter("@id", id));
        }
        /// <summary>
        /// 得到默认专业对象实体
        /// </summary>
        public SymeTec.Model.learn_major GetDefaultModel()
        {
            // If several rows are flagged, limit 1 returns whichever the database yields first.
            return FirstModel(" where is_default=1");
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetList(string strWhere)
        {
            // Top 0 means no limit; only the first table of the DataSet is returned.
            return GetList(0, strWhere, "id asc").Tables[0];
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            // In SQLite, limit must come after order by, so it is appended last.
            StringBuilder strSql = new StringBuilder("select * from " + database);
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by " + filedOrder);
            if (Top > 0)
            {
                strSql.Append(" limit " + Top);
            }
            return DbHelperSQLite.Query(strSql.ToString());
        }
        /// <summary>
        /// 获得查询分页数据
        /// </summary>
        public DataSet GetList(int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder("select * from " + database);
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            // The count runs over the same filtered text that is then paged.
            recordCount = Convert.ToInt32(DbHelperSQLite.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString())));
            return DbHelperSQLite.Query(PagingHelper.CreatePagingSqlite(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder));
        }

        private SymeTec.Model.learn_major FirstModel(string where, params SQLiteParameter[] parameters)
        {
            // limit 1 is appended after the caller's text, so that text must not carry its own
            // limit; no match yields null.
            DataTable dt = DbHelperSQLite.Query("select * from " + database + where + " limit 1", parameters).Tables[0];
            return dt.Rows.Count > 0 ? ModelRow.ToModel<SymeTec.Model.learn_major>(dt.Rows[0]) : null;
        }
    }
}
