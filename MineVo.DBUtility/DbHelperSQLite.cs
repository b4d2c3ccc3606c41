/*
 * Runs SQL against the local SQLite file. Every public method except the transaction overload of
 * ExecuteSql opens its own connection from the static connectionString and disposes it before
 * returning. Each command is built by PrepareCommand. ExecuteSqlTran instead shares one connection
 * and one transaction across its statements by calling the ExecuteSql overload that takes them.
 * The schema helpers (TableExists, ColumnExists, ColumnAdd) are built on Exists, Query and
 * ExecuteSql.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace MineVo.DBUtility
{
    /// <summary>
    /// Data access on the local SQLite file of the personal edition.
    /// </summary>
    public abstract class DbHelperSQLite
    {
        /// <summary>
        /// Public and mutable, and PrepareForLogin replaces it. Each method reads it when it opens
        /// a connection, so a change applies to the next call.
        /// </summary>
        public static string connectionString = "Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "MineVoUserData\\AppData\\db_spt_1_0_0_27.db";

        public static bool Exists(string strSql, params SQLiteParameter[] cmdParms)
        {
            object obj = GetSingle(strSql, cmdParms);
            // GetSingle already maps "no row" and NULL to null, so either gives false. Otherwise a
            // count of 0 gives false and 1 or more gives true.
            return obj != null && Convert.ToInt32(obj) != 0;
        }

        public static int ExecuteSql(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                // With trans null the statement runs on its own, outside any transaction. The
                // connection closes when the using block ends.
                return ExecuteSql(connection, null, SQLString, cmdParms);
            }
        }

        public static int ExecuteSql(SQLiteConnection conn, SQLiteTransaction trans, string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteCommand cmd = PrepareCommand(conn, trans, SQLString, cmdParms))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs the statements in one transaction; returns the rows they changed, or 0 after a rollback.
        /// </summary>
        public static int ExecuteSqlTran(List<CommandInfo> cmdList)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                conn.Open();
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    try
                    {
                        int count = 0;
                        foreach (CommandInfo info in cmdList)
                        {
                            // Every statement uses the same connection and transaction. An
                            // exception in any of them skips Commit and goes to the rollback,
                            // undoing the earlier statements too.
                            count += ExecuteSql(conn, trans, info.CommandText, (SQLiteParameter[])info.Parameters);
                        }
                        trans.Commit();
                        return count;
                    }
                    catch
                    {
                        trans.Rollback();
                        // A failed batch returns 0, the same as a batch that changed no rows or an
                        // empty cmdList.
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        /// The first column of the first row, or null when there is none or it is DBNull.
        /// </summary>
        public static object GetSingle(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                using (SQLiteCommand cmd = PrepareCommand(connection, null, SQLString, cmdParms))
                {
                    object obj = cmd.ExecuteScalar();
                    // ExecuteScalar gives null when the query returns no row and DBNull.Value when
                    // the first column is SQL NULL; both become null here.
                    return (obj == null || obj == DBNull.Value) ? null : obj;
                }
            }
        }

        public static DataSet Query(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                using (SQLiteCommand cmd = PrepareCommand(connection, null, SQLString, cmdParms))
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                {
                    DataSet ds = new DataSet();
                    // The rows land in a table named "ds", so callers read Tables[0]. The DataSet
                    // keeps the rows after the connection closes.
                    da.Fill(ds, "ds");
                    return ds;
                }
            }
        }

        public static bool TableExists(string tableName)
        {
            return Exists("select count(*) from sqlite_master where type='table' and name=@name", new SQLiteParameter("@name", tableName));
        }

        public static bool ColumnExists(string tableName, string columnName)
        {
            foreach (DataRow row in Query("pragma table_info(\"" + tableName + "\")").Tables[0].Rows)
            {
                if (string.Equals(row["name"].ToString(), columnName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a column; defaultValue is written as SQL (0, "''", 120), null for none.
        /// </summary>
        public static void ColumnAdd(string tableName, string columnName, string columnType, object defaultValue)
        {
            // For example, ColumnAdd("t", "c", "int", 0) runs: alter table "t" add column "c" int
            // default 0.
            ExecuteSql("alter table \"" + tableName + "\" add column \"" + columnName + "\" " + columnType
                + (defaultValue == null ? "" : " default " + defaultValue));
        }

        private static SQLiteCommand PrepareCommand(SQLiteConnection conn, SQLiteTransaction trans, string cmdText, SQLiteParameter[] cmdParms)
        {
            SQLiteCommand cmd = new SQLiteCommand(cmdText, conn, trans);
            if (cmdParms != null)
            {
                foreach (SQLiteParameter parameter in cmdParms)
                {
                    if (parameter.Value == null)
                    {
                        // The caller's parameter objects are changed in place, so a null Value is
                        // bound as SQL NULL.
                        parameter.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(parameter);
                }
            }
            return cmd;
        }
    }
}
