/*
 * Data access for test papers in the prefixed learn_test table on SQL Server, identified both by
 * numeric id and by test_no. Writes go through SqlModelRow, and reads by test_no map the first row
 * with ModelRow.ToModel. GetTestList binds each number of a comma-separated list as its own
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MineVo.DBUtility;
using SymeTec.Common;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:learn_test (校园服务器)
    /// </summary>
    public class learn_test
    {
        private string database;

        public learn_test(string _databaseprefix)
        {
            database = _databaseprefix + "learn_test";
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            return DbHelperSQL.Exists("select count(1) from " + database + " where id=@id", new SqlParameter("@id", id));
        }
        /// <summary>
        /// 增加一条数据:同步来的试卷保留其ID,新组的试卷(id为0)取自增ID
        /// </summary>
        public int Add(SymeTec.Model.learn_test_full model)
        {
            // A model.id of 120 inserts that id under identity_insert on and returns 120. An id of
            // 0 omits the column and returns the new identity.
            return SqlModelRow.Insert(database, model, model.id > 0, true);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(SymeTec.Model.learn_test_full model)
        {
            return SqlModelRow.Update(database, model, model.id);
        }
        /// <summary>
        /// 根据试卷编号删除一条数据
        /// </summary>
        public bool Delete(string test_no)
        {
            // Returns true when at least one row with this test_no was removed.
            return DbHelperSQL.ExecuteSql("delete from " + database + " where test_no=@test_no", new SqlParameter("@test_no", test_no)) > 0;
        }
        /// <summary>
        /// 根据试卷编号得到一个对象实体
        /// </summary>
        public SymeTec.Model.learn_test_full GetModel(string test_no)
        {
            DataTable dt = DbHelperSQL.Query("select top 1 * from " + database + " where test_no=@test_no", new SqlParameter("@test_no", test_no)).Tables[0];
            // No match returns null; with several matches, the first row returned is used.
            return dt.Rows.Count > 0 ? ModelRow.ToModel<SymeTec.Model.learn_test_full>(dt.Rows[0]) : null;
        }
        /// <summary>
        /// 获得查询分页数据
        /// </summary>
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder("select * from " + database + " where 1=1");
            if (category_id > 0)
            {
                strSql.Append(" and class_list like @class_list");
            }
            if (strWhere.Trim() != "")
            {
                // strWhere is wrapped in parentheses so an OR inside it stays within the clause;
                // it must not be null.
                strSql.Append(" and (" + strWhere + ")");
            }
            recordCount = Convert.ToInt32(DbHelperSQL.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString()), new SqlParameter("@class_list", "%," + category_id + ",%")));
            return DbHelperSQL.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder), new SqlParameter("@class_list", "%," + category_id + ",%"));
        }
        /// <summary>
        /// 某分类下的试卷编号
        /// </summary>
        public DataTable GetIdList(int category_id)
        {
            // Returns the id column of each paper whose class_list holds the category between
            // commas.
            return DbHelperSQL.Query("select id from " + database + " where class_list like @class_list", new SqlParameter("@class_list", "%," + category_id + ",%")).Tables[0];
        }
        /// <summary>
        /// 任务中的试卷列表(no_list:逗号分隔的试卷编号)
        /// </summary>
        public DataTable GetTestList(string no_list)
        {
            string[] arr = Utils.SplitString(Utils.DelFLComma(no_list), ",");
            List<SqlParameter> pars = new List<SqlParameter>();
            StringBuilder names = new StringBuilder();
            for (int i = 0; i < arr.Length; i++)
            {
                // Each trimmed number becomes @no0, @no1 and so on, so "T1, T2" yields test_no in
                // (@no0,@no1) with values T1 and T2.
                pars.Add(new SqlParameter("@no" + i, arr[i].Trim()));
                names.Append("@no" + i + ",");
            }
            if (pars.Count == 0)
            {
                // With no numbers, a where 1=0 query returns an empty table that still carries the
                // learn_test columns.
                return DbHelperSQL.Query("select * from " + database + " where 1=0").Tables[0];
            }
            return DbHelperSQL.Query("select * from " + database + " where test_no in (" + names.ToString().TrimEnd(',') + ")", pars.ToArray()).Tables[0];
        }
    }
}
