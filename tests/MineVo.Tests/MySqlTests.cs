/*
 * Runs DbHelperMySQL against a local MySQL server. Import builds a fresh database from a SQL
 * script. The test then reads the schema and rows, calls a stored procedure with an output
 * parameter, dumps the database to a file, and imports that dump again to check that the values
 * survive. DbHelperMySQL.connectionString is static, so each step sets it before the calls that
 * rely on it.
 */
using System;
using System.Data;
using System.IO;
using MineVo.DBUtility;
using MySql.Data.MySqlClient;
using Xunit;

namespace MineVo.Tests
{
    /// <summary>
    /// The MySQL operation tasks' database work through DbHelperMySQL, against the MariaDB server that .ci/run starts on 127.0.0.1.
    /// </summary>
    public class MySqlTests
    {
        /// <summary>
        /// No Database is named, so statements must qualify tables with the database or switch to
        /// it with use.
        /// </summary>
        private const string Server = "Server=127.0.0.1;Uid=minevo;Pwd=minevo;charset=utf8";

        private static void Import(string db, string sql)
        {
            DbHelperMySQL.connectionString = Server;
            // A database left from an earlier run under the same name is dropped first, so create
            // database does not fail.
            if (DbHelperMySQL.Query("show databases like '" + db + "';").Tables[0].Rows.Count > 0)
            {
                DbHelperMySQL.GetSingle("drop database " + db);
            }
            using (var connection = new MySqlConnection(DbHelperMySQL.connectionString))
            {
                connection.Open();
                using (var trans = connection.BeginTransaction())
                {
                    // Create, use and the script are sent as one batch on one connection, so the
                    // use applies to every statement of the script.
                    DbHelperMySQL.ExecuteSql(connection, trans, "create database " + db + ";use " + db + ";" + sql);
                    trans.Commit();
                }
            }
        }

        [Fact]
        public void PracticeDatabaseIsImportedReadAndBackedUp()
        {
            // Eight hex characters of a new GUID keep each run's database name distinct.
            string db = "minevo_t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Import(db, "create table student (id int primary key auto_increment, name varchar(20) not null, born datetime);" +
                "insert into student(name, born) values ('Li', '2001-02-03 04:05:06'), ('O''Neil', null);" +
                "create procedure count_students(out n int) select count(*) into n from student;");

            // Row 1 is the second column by ordinal position, name after id.
            DataTable columns = DbHelperMySQL.Query("select column_name, data_type from information_schema.columns where table_schema='" + db + "' order by ordinal_position").Tables[0];
            Assert.Equal("name", columns.Rows[1][0].ToString());
            Assert.Equal("varchar", columns.Rows[1][1].ToString());
            // Row 2 is the 'O''Neil' row, whose born was inserted as null.
            Assert.Null(DbHelperMySQL.GetSingle("select born from " + db + ".student where id=2"));

            // The procedure is called by its bare name, so the connection string must now select
            // the database.
            DbHelperMySQL.connectionString = Server + ";Database=" + db;
            var n = new MySqlParameter("n", MySqlDbType.Int32) { Direction = ParameterDirection.Output };
            DbHelperMySQL.RunProcedure("count_students", new[] { n }, "dtResult");
            Assert.Equal(2, Convert.ToInt32(n.Value));

            string file = Path.GetTempFileName();
            DbHelperMySQL.BackupDB(Server + ";Database=" + db, file);
            // Import drops the database first, so the rows read next come only from the dump; this
            // checks that the quote in O'Neil and the datetime survive it.
            Import(db, File.ReadAllText(file));
            DataTable rows = DbHelperMySQL.Query("select name, born from " + db + ".student order by id").Tables[0];
            Assert.Equal("O'Neil", rows.Rows[1][0].ToString());
            Assert.Equal(new DateTime(2001, 2, 3, 4, 5, 6), Convert.ToDateTime(rows.Rows[0][1]));
            DbHelperMySQL.ExecuteSql("drop database " + db);
            File.Delete(file);
        }
    }
}
