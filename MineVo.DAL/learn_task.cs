/*
 * Data access for tasks in the prefixed learn_task table on SQL Server. Writes go through
 * SqlModelRow, single reads map a row with ModelRow.ToModel, and the paged list filters by a
 * comma-bounded class_list pattern.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MineVo.DBUtility;
using SymeTec.Common;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:learn_task (校园服务器;学习/练习/考试/实验任务)
    /// </summary>
    public class learn_task
    {
        private string database;

        public learn_task(string _databaseprefix)
        {
            database = _databaseprefix + "learn_task";
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(SymeTec.Model.learn_task model)
        {
            // withId false leaves id out so the database assigns it, and the new identity from
            // SCOPE_IDENTITY() is returned.
            return SqlModelRow.Insert(database, model, false);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(SymeTec.Model.learn_task model)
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
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.learn_task GetModel(int id)
        {
            DataTable dt = DbHelperSQL.Query("select top 1 * from " + database + " where id=@id", new SqlParameter("@id", id)).Tables[0];
            // No row returns null; only columns with same-named properties are copied.
            return dt.Rows.Count > 0 ? ModelRow.ToModel<SymeTec.Model.learn_task>(dt.Rows[0]) : null;
        }
        /// <summary>
        /// 获得查询分页数据(strWhere以" and "开头)
        /// </summary>
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder("select * from " + database + " where 1=1");
            if (category_id > 0)
            {
                strSql.Append(" and class_list like @class_list");
            }
            // This is appended without a leading " and ", so the caller must supply it; a null or
            // empty strWhere adds nothing.
            strSql.Append(strWhere);
            // Counting and paging use the same SQL text and pattern, so recordCount matches the
            // rows being paged.
            recordCount = Convert.ToInt32(DbHelperSQL.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString()), new SqlParameter("@class_list", "%," + category_id + ",%")));
            return DbHelperSQL.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder), new SqlParameter("@class_list", "%," + category_id + ",%"));
        }
    }
}
