/*
 * Static helpers for the MySQL server on localhost. They run statements, read a single value, fill
 * DataSets, call stored procedures, and dump a whole database to a SQL script. Every method except
 * BackupDB uses the shared connectionString field; BackupDB takes its own connection string.
 * Statements are passed as plain text with no parameters, except stored-procedure calls.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using MySql.Data.MySqlClient;

namespace MineVo.DBUtility
{
    /// <summary>
    /// Data access on the local MySQL server that the MySQL operation tasks are graded on.
    /// </summary>
    public abstract class DbHelperMySQL
    {
        /// <summary>
        /// No Database key is given, so statements run through this string must name their database
        /// themselves, for example db.table. The field is public, so callers can replace it.
        /// </summary>
        public static string connectionString = "Server=localhost;Uid=root;charset=utf8";

        public static int ExecuteSql(string SQLString)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                // A null transaction runs the statement on its own.
                return ExecuteSql(connection, null, SQLString);
            }
        }

        public static int ExecuteSql(MySqlConnection conn, MySqlTransaction trans, string SQLString)
        {
            using (MySqlCommand cmd = new MySqlCommand(SQLString, conn, trans))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The first column of the first row, or null when there is none or it is DBNull.
        /// </summary>
        public static object GetSingle(string SQLString)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand(SQLString, connection))
            {
                connection.Open();
                object obj = cmd.ExecuteScalar();
                // DBNull is turned into null, so callers test one case for "no value".
                return (obj == null || obj == DBNull.Value) ? null : obj;
            }
        }

        public static DataSet Query(string SQLString)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlDataAdapter da = new MySqlDataAdapter(SQLString, connection))
            {
                DataSet ds = new DataSet();
                // Fill opens and closes the connection itself. The result table is named "ds".
                da.Fill(ds, "ds");
                return ds;
            }
        }

        /// <summary>
        /// Runs a stored procedure; its result sets are read into the DataSet under tableName.
        /// </summary>
        public static DataSet RunProcedure(string storedProcName, IDataParameter[] parameters, string tableName)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand(storedProcName, connection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                foreach (IDataParameter parameter in parameters)
                {
                    cmd.Parameters.Add(parameter);
                }
                DataSet ds = new DataSet();
                new MySqlDataAdapter(cmd).Fill(ds, tableName);
                // Clearing the collection detaches the caller's parameter objects from this
                // command once the data has been read.
                cmd.Parameters.Clear();
                return ds;
            }
        }

        /// <summary>
        /// Writes the database that connStr names into fileName as SQL: each table's create statement and its rows.
        /// </summary>
        public static void BackupDB(string connStr, string fileName)
        {
            StringBuilder sb = new StringBuilder();
            using (MySqlConnection connection = new MySqlConnection(connStr))
            {
                connection.Open();
                DataTable tables = new DataTable();
                // Only base tables are listed, so views are left out of the dump.
                new MySqlDataAdapter("show full tables where Table_type='BASE TABLE'", connection).Fill(tables);
                foreach (DataRow table in tables.Rows)
                {
                    // Backticks inside a name are doubled, so the quoted identifier stays intact.
                    string name = "`" + table[0].ToString().Replace("`", "``") + "`";
                    DataTable create = new DataTable();
                    new MySqlDataAdapter("show create table " + name, connection).Fill(create);
                    // Each table is dropped, then created again from column 1 of SHOW CREATE
                    // TABLE, which holds the full statement. Tables appear in the order the server
                    // lists them.
                    sb.Append("DROP TABLE IF EXISTS ").Append(name).Append(";\r\n").Append(create.Rows[0][1]).Append(";\r\n");
                    DataTable rows = new DataTable();
                    // All rows of every table are held in memory, and the whole script is built in
                    // sb before anything is written.
                    new MySqlDataAdapter("select * from " + name, connection).Fill(rows);
                    foreach (DataRow row in rows.Rows)
                    {
                        sb.Append("INSERT INTO ").Append(name).Append(" VALUES (");
                        for (int i = 0; i < rows.Columns.Count; i++)
                        {
                            sb.Append(i > 0 ? "," : "").Append(SqlValue(row[i]));
                        }
                        sb.Append(");\r\n");
                    }
                }
            }
            // UTF-8 is written without a byte order mark.
            File.WriteAllText(fileName, sb.ToString(), new UTF8Encoding(false));
        }

        private static string SqlValue(object value)
        {
            // NULL and DBNull both become the SQL keyword NULL.
            if (value == null || value == DBNull.Value) return "NULL";
            // Dates keep whole seconds only; any fractional part is dropped.
            if (value is DateTime) return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") + "'";
            if (value is bool) return (bool)value ? "1" : "0";
            // Binary data becomes a hex literal, for example bytes 0A and FF give 0x0AFF.
            if (value is byte[]) return "0x" + BitConverter.ToString((byte[])value).Replace("-", "");
            // Numbers are formatted in the invariant culture, so 1.5 stays "1.5" even where the
            // local decimal separator is a comma.
            if (value is IFormattable && !(value is string)) return ((IFormattable)value).ToString(null, System.Globalization.CultureInfo.InvariantCulture);
            // Any other value, strings included, is escaped by MySqlHelper and then single-quoted.
            return "'" + MySqlHelper.EscapeString(value.ToString()) + "'";
        }
    }
}
