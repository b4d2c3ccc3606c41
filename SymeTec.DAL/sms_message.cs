/*
 * Reads and writes rows of the sms_message table, whose name is prefixed with the string given to
 * the constructor. Add inserts a message and returns its new identity, and Delete removes a row by
 * id. GetList builds one filtered select and uses PagingHelper on it twice: first to count the
 * matching rows, then to fetch a single page.
 */
namespace SymeTec.DAL
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;
    using SymeTec.Common;
    using MineVo.DBUtility;

    public class sms_message
    {
        /// <summary>
        /// Put before the table name in every statement, so one class can address tables with
        /// different prefixes.
        /// </summary>
        private string databaseprefix;

        public sms_message(string _databaseprefix)
        {
            this.databaseprefix = _databaseprefix;
        }

        public int Add(SymeTec.Model.sms_message model)
        {
            var strSql = new StringBuilder();
            strSql.Append("insert into " + this.databaseprefix + "sms_message(");
            strSql.Append("content,mobiles,is_success,send_time)");
            strSql.Append(" values (");
            strSql.Append("@content,@mobiles,@is_success,@send_time)");
            // The appended select returns the identity generated by this insert, which becomes the
            // method's result.
            strSql.Append(";select @@IDENTITY");
            var @parameter = new[]
            {
                new SqlParameter("@content", SqlDbType.NVarChar, 100),
                new SqlParameter("@mobiles", SqlDbType.NVarChar, 50),
                new SqlParameter("@is_success", SqlDbType.TinyInt, 1),
                new SqlParameter("@send_time", SqlDbType.DateTime)
            };
            @parameter[0].Value = model.content;
            @parameter[1].Value = model.mobiles;
            @parameter[2].Value = model.is_success;
            @parameter[3].Value = model.send_time;
            var single = DbHelperSQL.GetSingle(strSql.ToString(), @parameter);
            // A null result is reported as id 0.
            if (single == null)
            {
                return 0;
            }

            return Convert.ToInt32(single);
        }

        public bool Delete(int id)
        {
            var strSql = new StringBuilder();
            strSql.Append("delete from " + this.databaseprefix + "sms_message ");
            strSql.Append(" where id=@id");
            var @parameter = new[]
            {
                new SqlParameter("@id", SqlDbType.Int, 4)
            };
            @parameter[0].Value = id;
            // True only when at least one row was removed, so an unknown id gives false.
            return DbHelperSQL.ExecuteSql(strSql.ToString(), @parameter) > 0;
        }

        public DataSet GetList(int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            var strSql = new StringBuilder();
            strSql.Append("select * FROM " + this.databaseprefix + "sms_message");
            // strWhere must not be null, since Trim is called on it; a blank string leaves the
            // query unfiltered.
            if (strWhere.Trim() != string.Empty)
            {  
                strSql.Append(" where " + strWhere);
            }

            // The count runs first because the paging SQL takes recordCount along with the page
            // size and index.
            recordCount = Convert.ToInt32(DbHelperSQL.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString())));
            return DbHelperSQL.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder));
        }
    }
}
