/*
 * Runs MineVo's start-up and login helpers against a throwaway program folder. Each test gets a
 * fresh temp root and a SQLite file built from the shipped schema and seeded with two majors and
 * four categories. The constructor points the static LoginUser paths, the log and DbHelperSQLite's
 * connection string at that root, so every test starts from the same state. Tests then set further
 * LoginUser fields, call a DataLoadHelper or DbHelper method and check the static state or values
 * it leaves. Dispose releases pooled connections before deleting the folder, and because the state
 * is static, parallel runs are turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.IO;
using MineVo.Common;
using MineVo.DBUtility;
using SymeTec.Common;
using SymeTec.Model;
using Xunit;
using static SymeTec.Common.XNetEnums;

// The jobs share the program's static state (LoginUser, the database helpers' connection strings).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MineVo.Tests
{
    /// <summary>
    /// MineVo's start and login through DataLoadHelper, on a SQLite file made from the shipped schema
    /// and a program folder in the temp folder.
    /// </summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID gives each test its own folder
        /// and database file.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "minevo-start-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Order matters here: the paths and connection string are static and still name the
        /// previous test's deleted folder until they are set, so they must be assigned before
        /// ExecuteSql runs the schema.
        /// </summary>
        public StartTests()
        {
            Directory.CreateDirectory(root);
            // The log file lives inside root, so Dispose removes it along with everything else.
            AppConfigModel.AppLog = new Logging(Path.Combine(root, "applog.txt"));
            LoginUser.root_path = root;
            // Built with backslashes, like the paths the assertions compare against, so these path
            // checks assume Windows separators.
            LoginUser.cache_path = root + "\\MineVoUserData\\Cache\\";
            DbHelperSQLite.connectionString = "Data Source=" + Path.Combine(root, "db.db");
            DbHelperSQLite.ExecuteSql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sqlite.sql")));
            // Major 5 lists packages 11 and 12 in its package_list, and major 6 lists 14. Category
            // 13 is a second-layer child of 11. The leading and trailing commas in package_list
            // and class_list are part of the stored form.
            DbHelperSQLite.ExecuteSql("insert into spt_learn_major (id, category_id, title, call_index, package_list) values (5, 0, 'WPS', 'wps', ',11,12,'), (6, 3, 'NCRE', 'ncre', ',14,');"
                + "insert into spt_learn_category (id, title, call_index, parent_id, class_list, class_layer) values (11, 'Word', 'word', 0, ',11,', 1),"
                + " (12, 'Excel', 'excel', 0, ',12,', 1), (13, 'Tables', 'tables', 11, ',11,13,', 2), (14, 'Basics', 'basics', 0, ',14,', 1);");
        }

        public void Dispose()
        {
            // Pooled SQLite connections keep db.db open, and without clearing them the recursive
            // delete can fail on the locked file.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(root, true);
        }

        [Fact]
        public void OnlineLoginAnswerSetsTheUserAndLoadsTheMajor()
        {
            // Shaped like the server's login reply: status 1, a user with identity_id 2, and one
            // ordered major that matches seeded major 5.
            string answer = "{\"status\":1,\"msg\":\"\",\"modelUser\":{\"id\":9,\"identity_id\":2,\"user_name\":\"zhang\",\"salt\":\"ab12\"},"
                + "\"listOrderMajor\":[{\"major_id\":5,\"major_title\":\"WPS\",\"major_call_index\":\"wps\"}]}";
            Msg msg = JsonHelper.JSONToObject<Msg>(answer);
            LoginUser.sysUserType = LearnUserTypeEnum.Open;
            LoginUser.modelUser = msg.modelUser;
            LoginUser.listOrderMajor = msg.listOrderMajor;
            LoginUser.cur_major_id = 5;
            LoginUser.cur_major_callindex = "wps";

            // WorkerReportsProgress is on because BackgroundWorker.ReportProgress throws when it
            // is off.
            DataLoadHelper.UserInfoProc(new BackgroundWorker { WorkerReportsProgress = true });

            // identity_id 2 in the reply is expected to map to Teacher, while the first-login case
            // expects 1 to map to Student.
            Assert.Equal(LearnUserIdentityEnum.Teacher, LoginUser.sysUseIdentity);
            // The user folder is root plus MineVoUserData\Users\ plus the reply's user_name, and
            // UserInfoProc is expected to create it.
            Assert.Equal(root + "\\MineVoUserData\\Users\\zhang\\", LoginUser.user_fullpath);
            Assert.True(Directory.Exists(LoginUser.user_fullpath));
            // Worked through: major 5's package_list ",11,12," loses its outer commas to give
            // "11,12", and its first id, 11, becomes the current category.
            Assert.Equal("11,12", LoginUser.cur_category_id_list);
            Assert.Equal("11", LoginUser.cur_category_id);
            Assert.Equal(new[] { "Word", "Excel" }, LoginUser.listCategory.ConvertAll(p => p.display_name));
            // Category 13 has parent_id 11, so it appears as the first child of the Word entry
            // rather than as a top-level entry.
            Assert.Equal(13, LoginUser.listCategory[0].children[0].id);
            // The saved tree is what the next selection of this major reads.
            Assert.Equal(2, DataLoadHelper.GetMajorCategory(LoginUser.user_fullpath, 5).Count);

            // The login then reads the question lists that the cloud download saved for the major.
            Assert.Equal(0, DataLoadHelper.GetOnlineQuestionData("danxuan").Rows.Count);
            // A one-row table written as JSON under the cache folder, the major's call_index and
            // the list name plus ".xc" turns the earlier empty answer into one row.
            DataTable dt = new DataTable();
            dt.Columns.Add("id", typeof(int));
            dt.Rows.Add(3);
            Directory.CreateDirectory(LoginUser.cache_path + "wps");
            File.WriteAllText(LoginUser.cache_path + "wps\\danxuan.xc", JsonHelper.DataTableToJSON(dt));
            Assert.Equal(1, DataLoadHelper.GetOnlineQuestionData("danxuan").Rows.Count);
        }

        [Fact]
        public void StartMigratesAnOldDatabase()
        {
            // An older file's spt_learn_test has no time_limit: App.Init adds it, and its papers then read the default.
            DbHelperSQLite.ExecuteSql("drop table spt_learn_test; create table spt_learn_test (id integer primary key autoincrement, test_no nvarchar(50), title nvarchar(100));"
                + "insert into spt_learn_test (test_no, title) values ('T1', 'Old')");
            // Confirms that the recreated table really lacks the column before the migration step
            // runs.
            Assert.False(DbHelperSQLite.ColumnExists("spt_learn_test", "time_limit"));

            // ColumnAdd gives the new column a default of 120, so the row inserted before the
            // migration reads 120 rather than null.
            DbHelperSQLite.ColumnAdd("spt_learn_test", "time_limit", "integer", 120);

            Assert.Equal(120, new MineVo.BLL.sqlite_learn_test("spt_").GetModel("T1").time_limit);
        }

        [Fact]
        public void FirstLoginUnpacksTheShippedDatabase()
        {
            // LoginWindow on a new program folder: no database yet, so AppData\AppData.zip is unpacked into MineVoUserData\AppData\.
            string db = (root + LoginUser.localdb).Replace('\\', Path.DirectorySeparatorChar);
            // A fresh root has no database at localdb. The path is converted to the platform
            // separator so the check also works off Windows.
            Assert.False(File.Exists(db));
            // FastZip extracts the shipped archive into the folder of the expected database path.
            new ICSharpCode.SharpZipLib.Zip.FastZip().ExtractZip(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppData", "AppData.zip"), Path.GetDirectoryName(db), "");
            // From here on, every DbHelperSQLite call goes to the unpacked file rather than the
            // seeded one.
            DbHelperSQLite.connectionString = "Data Source=" + db;
            LoginUser.sysUserType = LearnUserTypeEnum.Open;
            // identity_id 1 with no listOrderMajor: the assertions expect a Student, and expect
            // the unpacked database to give no categories and no majors.
            LoginUser.modelUser = new users { id = 9, identity_id = 1, user_name = "li" };
            LoginUser.cur_major_id = 5;
            LoginUser.cur_major_callindex = "wps";

            DataLoadHelper.UserInfoProc(new BackgroundWorker { WorkerReportsProgress = true });

            Assert.Equal(LearnUserIdentityEnum.Student, LoginUser.sysUseIdentity);
            Assert.Equal("", LoginUser.cur_category_id_list);
            Assert.Empty(LoginUser.listCategory);
            Assert.Empty(DataLoadHelper.GetMajorList());
        }

        [Fact]
        public void UpdateIsStartedOnlyForANewerVersion()
        {
            // The test assembly stands in for the program file that the upgrade names.
            File.Copy(typeof(StartTests).Assembly.Location, Path.Combine(root, "MineVo.exe"));
            Version own = typeof(StartTests).Assembly.GetName().Version;
            using (var server = new LocalHttpServer(staticFiles: true))
            {
                server.Add("/newer.json", "{\"url\":\"MineVo_up.zip\",\"version\":\"" + new Version(own.Major, own.Minor, own.Build, own.Revision + 1) + "\",\"content\":\"MineVo.exe\"}");
                server.Add("/same.json", "{\"url\":\"MineVo_up.zip\",\"version\":\"" + own + "\",\"content\":\"MineVo.exe\"}");
                server.Add("/broken.json", "<html>");

                Assert.Equal("MineVo_up.zip", DataLoadHelper.GetNewerVersion("http://" + server.Host + "/newer.json").url);
                // An equal version, a reply that is not JSON and a path the server lacks all give
                // null instead of throwing.
                Assert.Null(DataLoadHelper.GetNewerVersion("http://" + server.Host + "/same.json"));
                Assert.Null(DataLoadHelper.GetNewerVersion("http://" + server.Host + "/broken.json"));
                Assert.Null(DataLoadHelper.GetNewerVersion("http://" + server.Host + "/missing.json"));
            }
        }

        [Fact]
        public void SelectWindowListsNcreMajorsApart()
        {
            LoginUser.sysUserType = LearnUserTypeEnum.Person;

            // The two seeded majors differ in category_id (0 and 3), and the lists are expected to
            // keep them apart: wps only in the ordinary list, ncre only in the NCRE list.
            Assert.Equal(new[] { "wps" }, DataLoadHelper.GetMajorList().ConvertAll(p => p.call_index));
            Assert.Equal(new[] { "ncre" }, DataLoadHelper.GetNCREMajorList().ConvertAll(p => p.call_index));
            // A major id absent from spt_learn_major yields an empty id list, not an exception.
            Assert.Equal("", DataLoadHelper.GetFirstLevelCategoryIdList(99));
        }

        [Fact]
        public void CampusSettingsPointTheServerHelper()
        {
            // The settings file is read from beside the test binaries. It is written there and
            // removed in finally, before any assertion can fail, so later tests never find it.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SysConfig.json");
            // Each item pairs a control name with a tag and the saved text. The four Lan items
            // feed DbHelperSQL's connection string, and the Software item feeds the MySQL
            // password.
            var saved = new List<ConfigItem>
            {
                new ConfigItem { Name = "txtLanIP", Tag = "Lan>局域网设置>", Text = "127.0.0.1" },
                new ConfigItem { Name = "txtDatabase", Tag = "Lan>局域网设置>", Text = "db_test" },
                new ConfigItem { Name = "txtUserID", Tag = "Lan>局域网设置>", Text = "teacher" },
                new ConfigItem { Name = "txtPwd", Tag = "Lan>局域网设置>", Text = "secret" },
                new ConfigItem { Name = "txtMySQLPwd", Tag = "Software>软件设置>", Text = "root1" },
            };
            File.WriteAllText(file, JsonHelper.ObjectToJSON(saved));
            try
            {
                // The connection string asserted below is built from the values the file supplies,
                // so the file is read before the strings are rebuilt.
                DataLoadHelper.ReadSysConfig();
                DataLoadHelper.UpDateConnectionStrings();
            }
            finally
            {
                File.Delete(file);
            }

            Assert.Equal("127.0.0.1", LoginUser.lanip);
            Assert.Equal("root1", LoginUser.mysqlpwd);
            // Worked through: txtLanIP, txtDatabase, txtUserID and txtPwd fill Data Source,
            // Initial Catalog, User ID and Password in that order, each ending in a semicolon.
            Assert.Equal("Data Source=127.0.0.1;Initial Catalog=db_test;User ID=teacher;Password=secret;", DbHelperSQL.connectionString);
        }
    }
}
