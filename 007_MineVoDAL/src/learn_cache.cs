using System;
using System.Data;
using System.Data.SqlClient;
using MineVo.DBUtility;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:learn_cache (校园服务器缓存项,如产品授权 "license")
    /// </summary>
    public class learn_cache
    {
        private string database;

        public learn_cache(string _databaseprefix)
        {
            database = _databaseprefix + "learn_cache";
        }
        /// <summary>
        /// 按缓存项得到一个对象实体
        /// </summary>
        public MineVo.SModel.learn_cache GetModel(string item)
        {
            DataTable dt = DbHelperSQL.Query("select top 1 id,item,content from " + database + " where item=@item order by id desc", new SqlParameter("@item", item)).Tables[0];
            return dt.Rows.Count > 0 ? ModelRow.ToModel<MineVo.SModel.learn_cache>(dt.Rows[0]) : null;
        }
    }
}
