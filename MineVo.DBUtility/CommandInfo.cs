using System.Data.Common;

namespace MineVo.DBUtility
{
    /// <summary>
    /// One SQL statement with its parameters, run in a batch by DbHelperSQLite/DbHelperSQL.ExecuteSqlTran.
    /// </summary>
    public class CommandInfo
    {
        public string CommandText;
        public DbParameter[] Parameters;

        public CommandInfo()
        {
        }

        public CommandInfo(string sqlText, DbParameter[] para)
        {
            this.CommandText = sqlText;
            this.Parameters = para;
        }
    }
}
