/*
 * Reads one key-value entry by its item key from the prefixed learn_cache table on SQL Server.
 */
using System.Data;
using System.Data.SqlClient;
using MineVo.DBUtility;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:learn_cache (校园服务器;键值缓存, 如 item "license")
    /// </summary>
    public class learn_cache
    {
        private string database;

        public learn_cache(string _databaseprefix)
        {
            database = _databaseprefix + "learn_cache";
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public MineVo.SModel.learn_cache GetModel(string item)
        {
            DataTable dt = DbHelperSQL.Query("select top 1 id,item,content from " + database + " where item=@item", new SqlParameter("@item", item)).Tables[0];
            // No matching item returns null, so callers must check before using the model.
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            MineVo.SModel.learn_cache model = new MineVo.SModel.learn_cache();
            model.id = int.Parse(dt.Rows[0]["id"].ToString());
            model.item = dt.Rows[0]["item"].ToString();
            // A NULL content column comes back as an empty string, because DBNull converts to
            // empty text.
            model.content = dt.Rows[0]["content"].ToString();
            return model;
        }
    }
}
