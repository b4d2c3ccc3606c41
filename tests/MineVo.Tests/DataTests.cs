/*
 * Each test gets its own temporary SQLite file, builds the tables from schema.sqlite.sql, then
 * drives one group of MineVo.BLL classes against it and checks what comes back. The file path is
 * set on the static DbHelperSQLite.connectionString before any other call, so every BLL and DAL
 * object a test creates reads and writes that same file. A test adds rows, reads, updates or
 * deletes them, then checks paging, random picks or derived values. Dispose releases pooled
 * connections and then removes the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using MineVo.DBUtility;
using SymeTec.Common;
using SymeTec.Model;
using Xunit;

namespace MineVo.Tests
{
    /// <summary>
    /// The personal edition's data jobs through MineVo.BLL, on a SQLite file made from the shipped schema.
    /// </summary>
    public class DataTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form (32 hex digits, no hyphens) makes the file name unique for each
        /// instance.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "minevo-" + Guid.NewGuid().ToString("N") + ".db");

        /// <summary>
        /// The order matters: the connection string must point at the new file before ExecuteSql
        /// runs the schema script, which is read from the test output folder.
        /// </summary>
        public DataTests()
        {
            // The field is static, so it stays set after this test for anything else in the
            // process that uses DbHelperSQLite.
            DbHelperSQLite.connectionString = "Data Source=" + file;
            DbHelperSQLite.ExecuteSql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sqlite.sql")));
        }

        public void Dispose()
        {
            // Closing the pooled SQLite connections first means no open handle still holds the
            // file when it is deleted.
            SQLiteConnection.ClearAllPools();
            File.Delete(file);
        }

        /// <summary>
        /// Builds a single-choice question whose class_list wraps the category in commas, e.g.
        /// category 7 gives ",7,". The content, options, answer and details are DES-encrypted,
        /// which is why the tests decrypt content before comparing it; the other text fields are
        /// set to empty strings rather than left null.
        /// </summary>
        private static learn_question_xuan_full Xuan(int id, int category, string content)
        {
            return new learn_question_xuan_full
            {
                id = id, category_id = category, class_list = "," + category + ",", element_type = "danxuan",
                content = DESEncrypt.Encrypt(content), options_json = DESEncrypt.Encrypt("[]"), standard_answer = DESEncrypt.Encrypt("A"),
                details = DESEncrypt.Encrypt(""), img_url = "", answer = "", user_name = "", admin_name = "", category_title = "",
                add_time = DateTime.Now, update_time = DateTime.Now
            };
        }

        [Fact]
        public void ChoiceQuestionsAreStoredListedAndPicked()
        {
            // The BLL takes the table prefix and the table name separately, so the same class
            // serves the spt_learn_question_danxuan table.
            var bll = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_danxuan");
            for (int i = 1; i <= 5; i++)
            {
                // Ids 1 to 3 go to category 7 and ids 4 and 5 go to category 8.
                bll.Add(Xuan(i, i <= 3 ? 7 : 8, "question " + i));
            }
            var model = bll.GetModel(2);
            Assert.Equal("question 2", DESEncrypt.Decrypt(model.content));

            // The new text is encrypted again before Update, matching how Xuan stores it.
            model.content = DESEncrypt.Encrypt("changed");
            Assert.True(bll.Update(model));
            Assert.Equal("changed", DESEncrypt.Decrypt(bll.GetModel(2).content));

            // After this delete, ids 1 to 4 are left, which is the count of 4 checked below.
            Assert.True(bll.Delete(5));
            Assert.False(bll.Exists(5));

            int count;
            // Category 0 counts across both categories, giving 4. With page size 2 and page 2 in
            // id desc order, page 1 holds 4 and 3 and page 2 holds 2 and 1.
            DataTable page = bll.GetListFull(0, 2, 2, "", "id desc", out count);
            Assert.Equal(4, count);
            Assert.Equal(new[] { 2, 1 }, new[] { Convert.ToInt32(page.Rows[0]["id"]), Convert.ToInt32(page.Rows[1]["id"]) });

            // Category 7 holds ids 1 to 3, and id 1 is in the comma-wrapped list and never comes
            // back. Asking for 5 therefore still yields only the 2 rows that remain.
            DataTable rnd = bll.GetRndList(7, ",1,", "", 5, "", 0).Tables[0];
            Assert.Equal(2, rnd.Rows.Count);
            foreach (DataRow row in rnd.Rows)
            {
                Assert.Contains(Convert.ToInt32(row["id"]), new[] { 2, 3 });
            }
        }

        [Fact]
        public void AnalysisQuestionsAreStoredAndListed()
        {
            // The category row with id 3 is put in place before any question refers to it.
            DbHelperSQLite.ExecuteSql("insert into spt_learn_category(id,title,class_list) values (3,'Word',',3,')");
            var bll = new MineVo.BLL.sqlite_learn_question_jiexi("spt_");
            // Unlike the choice questions, content is stored as plain text here, while
            // content_details is encrypted.
            var model = new learn_question_jiexi_full
            {
                id = 11, category_id = 3, class_list = ",3,", element_type = "word", content = "Format the report", content_details = DESEncrypt.Encrypt("details"),
                software = "word", su_cai_a = "", su_cai_b = "", yang_zhang = "", answer = "", json_score_point = "[]",
                user_name = "", admin_name = "", category_title = "", add_time = DateTime.Now, update_time = DateTime.Now
            };
            // The same model object is added twice with only its id changed, so rows 11 and 12
            // hold the same content.
            bll.Add(model);
            model.id = 12;
            bll.Add(model);

            Assert.Equal("Format the report", bll.GetModel(11).content);
            // The model now carries id 12, so this Update changes row 12 only.
            model.content = "Edited";
            Assert.True(bll.Update(model));
            Assert.Equal("Edited", bll.GetModel(12).content);

            int count;
            // Page size 1 and page 2 of the two category 3 rows gives a single row, while count
            // still reports 2.
            Assert.Single(bll.GetListFull(3, 1, 2, "", "id desc", out count).Rows);
            Assert.Equal(2, count);
            // Both ids pass the id<=1000000000 filter. It is the quoted id in ",'11'," that leaves
            // out 11, so only 12 is picked.
            DataTable rnd = bll.GetRndList(3, ",'11',", "", 5, "id<=1000000000", 0).Tables[0];
            Assert.Equal(12, Convert.ToInt32(rnd.Rows[0]["id"]));
            Assert.Single(rnd.Rows);
            Assert.True(bll.Delete(11));
            Assert.False(bll.Exists(11));
        }

        [Fact]
        public void PapersAreStoredAndListedByCategory()
        {
            var bll = new MineVo.BLL.sqlite_learn_test("spt_");
            // Add returns the id of the new row; this paper sets no id of its own.
            int id = bll.Add(new learn_test_full { test_no = "T1", title = "Mock exam", class_list = ",4,", danxuan = "1,2", add_time = DateTime.Now, update_time = DateTime.Now });
            // An explicit id of 500 is kept, as Exists(500) shows below.
            bll.Add(new learn_test_full { id = 500, test_no = "T2", title = "Other", class_list = ",5,", add_time = DateTime.Now, update_time = DateTime.Now });

            // Exists is checked both by paper number and by numeric id.
            Assert.True(bll.Exists("T1"));
            Assert.True(bll.Exists(500));
            Assert.Equal("Mock exam", bll.GetModel(id).title);
            Assert.Equal("1,2", bll.GetEasyModel("T1").danxuan);
            int count;
            // Only T1 has ",4," in class_list, so category 4 gives a count of 1.
            DataTable dt = bll.GetList(4, 10, 1, "", "id asc", out count).Tables[0];
            Assert.Equal(1, count);
            Assert.Equal("T1", dt.Rows[0]["test_no"].ToString());
            // The argument is a raw where clause, and "Other" does not match '%exam%'.
            Assert.Single(bll.GetModelList("title like '%exam%'"));
        }

        [Fact]
        public void PlanGeneratesAPaperAndRecordsTheDoneQuestions()
        {
            var xuan = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_danxuan");
            for (int i = 1; i <= 4; i++)
            {
                xuan.Add(Xuan(i, 9, "q" + i));
            }
            var plans = new MineVo.BLL.sqlite_learn_test_config("spt_");
            // The plan asks for 3 single-choice questions from category 9 at 2 points each.
            var tx = new List<learn_test_config_tx> { new learn_test_config_tx { category_id = 9, danxuan_total = 3, danxuan_standard_score = 2 } };
            // danxuan_done ",1," marks question 1 as already used by this plan.
            int planId = plans.Add(new learn_test_config
            {
                plan_no = "P1", title = "Plan", config_json = JsonHelper.ObjectToJSON(tx), danxuan_done = ",1,", duoxuan_done = "",
                panduan_done = "", jiexi_done = "", add_time = DateTime.Now
            });
            var plan = plans.GetModel("P1");
            Assert.Equal(planId, plan.id);

            string ids;
            int score;
            // Three questions are drawn from ids 2 to 4 because id 1 is done, and the score is 3 ×
            // 2 = 6. The content comes back decrypted, since it starts with "q".
            DataTable paper = xuan.CreateTest(plan, "", out ids, out score);
            Assert.Equal(3, paper.Rows.Count);
            Assert.Equal(6, score);
            foreach (DataRow row in paper.Rows)
            {
                Assert.NotEqual(1, Convert.ToInt32(row["id"]));
                Assert.StartsWith("q", row["content"].ToString());
            }

            // The new ids are added to the existing list: ",1," plus "2,3" is stored as ",1,2,3,".
            plans.UpdateDone(plan.id, "2,3", "", "", "");
            Assert.Equal(",1,2,3,", plans.GetModel(plan.id).danxuan_done);
            // The DAL is used directly to check the done lists per question type: id 2 is done for
            // danxuan only, and id 4 was never added.
            var configs = new MineVo.DAL.sqlite_learn_test_config("spt_");
            Assert.True(configs.Exists("danxuan", 2, plan.id));
            Assert.False(configs.Exists("danxuan", 4, plan.id));
            Assert.False(configs.Exists("duoxuan", 2, plan.id));
        }

        [Fact]
        public void ResultsAreStoredAndTheirAnswersRead()
        {
            var bll = new MineVo.BLL.sqlite_learn_test_result("spt_");
            // One answered question in the attribute form that XmlToList reads: q_id 5, answer B.
            string xml = "<qs><q q_id=\"5\" q_e=\"danxuan\" q_sa=\"A\" q_sc=\"2\" q_a=\"B\" q_c=\"0\" q_s=\"0\" /></qs>";
            // score_total is a float, so 12.5 is kept exactly.
            int id = bll.Add(new learn_test_result { result_no = "R1", test_no = "T1", result_danxuan = xml, score_total = 12.5f, add_time = DateTime.Now });
            var model = bll.GetModel("R1");
            Assert.Equal(id, model.id);
            Assert.Equal(12.5f, model.score_total);

            model.score_total = 20;
            Assert.True(bll.Update(model));
            Assert.Equal(20f, bll.GetModel(id).score_total);

            // The stored XML is turned back into one q_answer per q element.
            List<q_answer> answers = bll.XmlToList(bll.GetModel(id).result_danxuan);
            Assert.Single(answers);
            Assert.Equal(5, answers[0].q_id);
            Assert.Equal("B", answers[0].q_a);
        }

        [Fact]
        public void ResultsArePagedPerUserAndRanked()
        {
            // The ranking reads user names from these rows, because the results store only
            // user_id.
            DbHelperSQLite.ExecuteSql("insert into spt_users(id,user_name,org) values (1,'ann','A'),(2,'bob','B')");
            var bll = new MineVo.BLL.sqlite_learn_test_result("spt_");
            // User 1 has scores of 60 and 75, and user 2 has a score of 90.
            bll.Add(new learn_test_result { result_no = "R1", user_id = 1, score_total = 60, add_time = DateTime.Now });
            bll.Add(new learn_test_result { result_no = "R2", user_id = 2, score_total = 90, add_time = DateTime.Now });
            bll.Add(new learn_test_result { result_no = "R3", user_id = 1, score_total = 75, add_time = DateTime.Now });

            int count;
            // The first argument picks user 1's results: 2 rows, with 75 first under score_total
            // desc.
            DataTable mine = bll.GetList(1, 10, 1, "", "score_total desc", out count).Tables[0];
            Assert.Equal(2, count);
            Assert.Equal(75, Convert.ToInt32(mine.Rows[0]["score_total"]));
            // The ranking spans all users: count 3, and on page 1 of size 2 bob's 90 comes first.
            DataTable rank = bll.GetRankList(2, 1, "", "score_total desc", out count).Tables[0];
            Assert.Equal(3, count);
            Assert.Equal("bob", rank.Rows[0]["user_name"].ToString());
        }

        [Fact]
        public void PlansAreListedByTopAndByPage()
        {
            var plans = new MineVo.BLL.sqlite_learn_test_config("spt_");
            for (int i = 1; i <= 3; i++)
            {
                plans.Add(new learn_test_config { plan_no = "P" + i, title = "Plan " + i, config_json = "[]", add_time = DateTime.Now });
            }
            // The first argument is a top count: 1 row in id desc order, which is P3.
            Assert.Equal("P3", plans.GetList(1, "", "id desc").Tables[0].Rows[0]["plan_no"].ToString());
            int count;
            // Page size 2, page 2 of three plans leaves a single row.
            Assert.Single(plans.GetList(2, 2, "", "id asc", out count).Tables[0].Rows);
            Assert.Equal(3, count);
        }

        [Fact]
        public void MajorsFromTheServerAreStoredUnderTheirIds()
        {
            var bll = new MineVo.BLL.sqlite_learn_major();
            // The major keeps the server's id 31 instead of getting a new one, which is why Exists
            // is false before Add and true after.
            var major = new learn_major { id = 31, title = "Office", call_index = "office" };
            Assert.False(bll.Exists(31));
            bll.Add(major);
            Assert.True(bll.Exists(31));

            major.title = "Office 2016";
            Assert.True(bll.Update(major));
            Assert.Equal("Office 2016", bll.GetTitle(31));
        }

        [Fact]
        public void AttachmentsAreDownloadedFromTheServer()
        {
            // Two attachment rows with parent 11 go in the net_ prefixed table, with
            // server-relative paths.
            DbHelperSQLite.ExecuteSql("insert into net_learn_question_jiexi_attach(id,parent_id,file_name,file_path) values (1,11,'a.docx','/upload/a.docx'),(2,11,'b.xlsx','/upload/b.xlsx')");
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string bak = Path.Combine(dir, "bak");
            Directory.CreateDirectory(bak);
            // The local server answers each registered path with the given text, and its Host
            // forms the base URL.
            using (var server = new LocalHttpServer())
            {
                server.Add("/upload/a.docx", "A");
                server.Add("/upload/b.xlsx", "B");
                var bll = new MineVo.BLL.sys_attach("net_", "learn_question_jiexi_attach");

                // Ids 1 and 2 come from the comma-wrapped list. The test expects b.xlsx in dir,
                // a.docx in bak, and a download count of 1 for id 1.
                Assert.True(bll.DownAttach("http://" + server.Host, ",1,2,", dir, bak));
                Assert.Equal("B", File.ReadAllText(Path.Combine(dir, "b.xlsx")));
                Assert.Equal("A", File.ReadAllText(Path.Combine(bak, "a.docx")));
                Assert.Equal(1, bll.GetDownNum(1));
                Assert.False(bll.DownAttach("http://127.0.0.1:1", ",1,", dir));
            }
            Directory.Delete(dir, true);
        }
    }
}
