/*
 * Static ADO.NET helpers for SQL Server that use connectionString, which stays empty until it is
 * set. The overloads without a connection open their own and dispose it afterwards. The overloads
 * that take a connection and transaction let ExecuteSqlTran run several statements on one
 * transaction. PrepareCommand builds every command and replaces null parameter values with DBNull,
 * and commands clear their parameters after use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace MineVo.DBUtility
{
    /// <summary>
    /// Data access on the campus server (SQL Server).
    /// </summary>
    public abstract class DbHelperSQL
    {
        public static string connectionString = "";

        public static bool Exists(string strSql, params SqlParameter[] cmdParms)
        {
            object obj = GetSingle(strSql, cmdParms);
            // A null result or 0 gives false. A count of 2 gives true.
            return obj != null && Convert.ToInt32(obj) != 0;
        }

        public static int ExecuteSql(string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                return ExecuteSql(connection, null, SQLString, cmdParms);
            }
        }

        public static int ExecuteSql(SqlConnection conn, SqlTransaction trans, string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlCommand cmd = PrepareCommand(conn, trans, SQLString, cmdParms))
            {
                int rows = cmd.ExecuteNonQuery();
                // Clearing detaches the SqlParameter objects, so the same ones can be added to
                // another command. A SqlParameter that still belongs to another collection is
                // rejected.
                cmd.Parameters.Clear();
                return rows;
            }
        }

        /// <summary>
        /// Runs the statements in one transaction; returns the rows they changed, or 0 after a rollback.
        /// </summary>
        public static int ExecuteSqlTran(List<CommandInfo> cmdList)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    try
                    {
                        int count = 0;
                        foreach (CommandInfo info in cmdList)
                        {
                            // Parameters must have been created as a SqlParameter[] array. A
                            // DbParameter[] array fails this cast, which then rolls back the whole
                            // batch.
                            count += ExecuteSql(conn, trans, info.CommandText, (SqlParameter[])info.Parameters);
                        }
                        trans.Commit();
                        return count;
                    }
                    catch
                    {
                        // Any exception rolls back every statement in the batch. A batch that
                        // changed no rows also returns 0, so 0 alone does not show which case
                        // happened.
                        trans.Rollback();
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        /// The first column of the first row, or null when there is none or it is DBNull.
        /// </summary>
        public static object GetSingle(string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                return GetSingle(connection, null, SQLString, cmdParms);
            }
        }

        public static object GetSingle(SqlConnection conn, SqlTransaction trans, string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlCommand cmd = PrepareCommand(conn, trans, SQLString, cmdParms))
            {
                object obj = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                // DBNull is turned into null, which Exists and the callers test for.
                return (obj == null || obj == DBNull.Value) ? null : obj;
            }
        }

        public static DataSet Query(string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                using (SqlCommand cmd = PrepareCommand(connection, null, SQLString, cmdParms))
                using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                {
                    DataSet ds = new DataSet();
                    // The result table is named "ds", and callers read it as Tables[0].
                    da.Fill(ds, "ds");
                    cmd.Parameters.Clear();
                    return ds;
                }
            }
        }

        private static SqlCommand PrepareCommand(SqlConnection conn, SqlTransaction trans, string cmdText, SqlParameter[] cmdParms)
        {
            SqlCommand cmd = new SqlCommand(cmdText, conn, trans);
            if (cmdParms != null)
            {
                foreach (SqlParameter parameter in cmdParms)
                {
                    // A parameter whose Value is null counts as not supplied, so DBNull is set
                    // instead to send SQL NULL.
                    if (parameter.Value == null)
                    {
                        parameter.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(parameter);
                }
            }
            return cmd;
        }
    }
}
