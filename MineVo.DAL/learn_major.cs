/*
 * Stores and reads majors in the prefixed learn_major table through SqlModelRow and DbHelperSQL.
 */
using System;
using System.Data.SqlClient;
using MineVo.DBUtility;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:learn_major (校园服务器;专业按云端ID同步)
    /// </summary>
    public class learn_major
    {
        private string database;

        public learn_major(string _databaseprefix)
        {
            database = _databaseprefix + "learn_major";
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            return DbHelperSQL.Exists("select count(1) from " + database + " where id=@id", new SqlParameter("@id", id));
        }
        /// <summary>
        /// 增加一条数据(保留云端ID)
        /// </summary>
        public int Add(SymeTec.Model.learn_major model)
        {
            // withId true writes the model's own id and returns it instead of a generated one. No
            // identity_insert is requested, so the id column must accept explicit values.
            return SqlModelRow.Insert(database, model, true);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(SymeTec.Model.learn_major model)
        {
            // Only non-null properties other than id are written, and the row is matched by
            // model.id.
            return SqlModelRow.Update(database, model, model.id);
        }
        /// <summary>
        /// 获得全部专业
        /// </summary>
        public System.Data.DataTable GetList()
        {
            return DbHelperSQL.Query("select * from " + database + " order by id asc").Tables[0];
        }
    }
}
