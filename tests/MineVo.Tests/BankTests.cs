/*
 * Tests the question-bank and paper jobs through the same business and helper classes the pages
 * and windows use, each test on a fresh SQLite file built from the shipped schema in its own
 * temporary folder. The constructor points the static DbHelperSQLite connection at that file and
 * Dispose removes it, so state carried between tests lives only in static settings such as
 * LoginUser and DeepSeekHelper, which tests set before the calls that read them. Builders make a
 * question or a paper with every stored field filled. Other tests write Word, Excel and zip files
 * and read them back, or answer HTTP calls from a local listener.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MineVo.DBUtility;
using SymeTec.API.DeepSeek;
using SymeTec.API.Office;
using SymeTec.Common;
using SymeTec.Model;
using Xunit;
using static SymeTec.Common.XNetEnums;

namespace MineVo.Tests
{
    /// <summary>
    /// The question bank's and the papers' jobs of the personal edition, through the classes the pages and
    /// windows call, on a SQLite file made from the shipped schema and on files the tests write.
    /// </summary>
    public class BankTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the GUID gives every test its own folder
        /// and database file.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "minevo-bank-" + Guid.NewGuid().ToString("N"));

        public BankTests()
        {
            Directory.CreateDirectory(dir);
            // The connection string is static, so each constructor redirects all later
            // DbHelperSQLite calls to this test's file.
            DbHelperSQLite.connectionString = "Data Source=" + Path.Combine(dir, "db.db");
            // The schema script is copied beside the test binaries; running it on the new file
            // creates the tables every test relies on.
            DbHelperSQLite.ExecuteSql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sqlite.sql")));
        }

        public void Dispose()
        {
            // Pooled SQLite connections can keep the file open; clearing them first lets the
            // recursive delete remove db.db.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Builds a question with two options, the first flagged with i_c = 1. Content, options,
        /// answer and details are DES-encrypted as stored, which is why tests decrypt content
        /// before comparing. class_list has the ",1,&lt;category&gt;," form, e.g. category 40 gives
        /// ",1,40,".
        /// </summary>
        private static learn_question_xuan_full Question(int id, int category, string content, string type = "MultiRadio")
        {
            var options = new List<option_keys> { new option_keys { o_i = 0, q_i = id, t = "对", i_c = 1 }, new option_keys { o_i = 1, q_i = id, t = "错" } };
            return new learn_question_xuan_full
            {
                id = id, category_id = category, class_list = ",1," + category + ",", element_type = type, content = DESEncrypt.Encrypt(content),
                options_json = DESEncrypt.Encrypt(JsonHelper.ObjectToJSON(options)), standard_answer = DESEncrypt.Encrypt("0"), details = DESEncrypt.Encrypt(""),
                img_url = "", answer = "", user_name = "", admin_name = "", category_title = "", add_time = DateTime.Now, update_time = DateTime.Now
            };
        }

        /// <summary>
        /// Builds a paper owned by major 3 and user 7, so it matches the "(major_id=3 and
        /// user_id=7)" clause only for a filter naming user 7.
        /// </summary>
        private static learn_test_full Paper(string testNo, string title)
        {
            return new learn_test_full
            {
                test_no = testNo, title = title, major_id = 3, class_list = ",1,40,", danxuan = "", duoxuan = "", panduan = "", jiexi = "", danxuan_json = "",
                duoxuan_json = "", panduan_json = "", jiexi_json = "", orglist = "", is_show = 268435492, user_id = 7, add_time = DateTime.Now, update_time = DateTime.Now
            };
        }

        [Fact]
        public void PaperListOfASubjectHoldsOnlyThatSubjectsPapers()
        {
            // PageTest.LoadData's filter for the local papers: public, shared with the user's class, or the user's own.
            var bll = new MineVo.BLL.sqlite_learn_test("spt_");
            // Both papers carry is_show 16, i.e. the 0x10 bit, so both pass the where clause's
            // first test; only the subject argument can keep M50 out.
            bll.Add(new learn_test_full { test_no = "M40", title = "Subject 40", class_list = ",1,40,", is_show = 16, add_time = DateTime.Now, update_time = DateTime.Now });
            bll.Add(new learn_test_full { test_no = "M50", title = "Subject 50", class_list = ",1,50,", is_show = 16, user_id = 7, major_id = 3, add_time = DateTime.Now, update_time = DateTime.Now });
            // Three alternatives: the public bit 0x10, the user's class 12 in orglist, or the
            // user's own major and id.
            string strWhere = "(is_show&0x00000010)=0x00000010 or orglist like '%,12,%' or (major_id=3 and user_id=7)";

            int total;
            // Arguments: subject 40, page size 20, page 1; total receives the number of matching
            // rows across all pages.
            DataTable dt = bll.GetList(40, 20, 1, strWhere, "update_time desc", out total).Tables[0];

            Assert.Equal(1, total);
            Assert.Equal("M40", dt.Rows[0]["test_no"].ToString());
            // The data source is set before ReDoTestData, since the tag and label asserted below
            // are the ones built for the local source.
            LoginUser.sysDataSource = LearnDataSourceEnum.Mine;
            DataLoadHelper.ReDoTestData(dt);
            // The tag joins the row id, the test number and "local" with '#'.
            Assert.Equal(dt.Rows[0]["id"] + "#M40#local", dt.Rows[0]["tag"].ToString());
            Assert.Equal("公开", dt.Rows[0]["UserIndetityList"].ToString());
        }

        [Fact]
        public void PaperExportedToWordIsReadBackByTheWordReader()
        {
            // PageTest.Export: title, score line, a section heading, a question and its options block.
            string path = Path.Combine(dir, "paper.docx");
            SpireDocHelper myword = new SpireDocHelper();
            Spire.Doc.Document docx = myword.InitDocx(path);
            myword.AddFooters(docx, "全景学练考·自动组卷系统");
            myword.InsertContent(docx, "期中测验", 120, 16, "黑体", Spire.Doc.Documents.HorizontalAlignment.Center);
            myword.InsertContent(docx, "一. 单选题(本题共1小题，每小题3分，共3分)", 150, 12, "宋体", Spire.Doc.Documents.HorizontalAlignment.Left);
            // InsertContent with only text uses the call's defaults for size, font and alignment.
            myword.InsertContent(docx, "1.Which key copies?");
            // The trailing false goes with the options block; its "\r\n" yields two paragraphs,
            // which is why the document holds five: title, section heading, question and two
            // option lines.
            myword.InsertContent(docx, "Ctrl+C            Ctrl+V            \r\nCtrl+X            Ctrl+Z            ", 150, 12, "宋体", Spire.Doc.Documents.HorizontalAlignment.Left, false);
            string saved = "";
            // With an empty name CreateDocx writes to the path given to InitDocx and hands it back
            // through saved.
            myword.CreateDocx("", ref saved);

            Assert.Equal(path, saved);
            XSpireDoc word = new XSpireDoc();
            word.Open(path);
            var paras = word.Doc.Sections[0].Paragraphs;
            Assert.Equal(5, paras.Count);
            Assert.Equal("期中测验", paras[0].Text);
            Assert.Equal("Ctrl+X            Ctrl+Z            ", paras[4].Text);
            string remarks;
            // GetRangePro finds the text and returns the asked property as a string, so size 16
            // compares as "16".
            Assert.Equal("黑体", word.GetRangePro("期中测验", "font", "name", out remarks));
            Assert.Equal("16", word.GetRangePro("期中测验", "font", "size", out remarks));
            Assert.Equal(Spire.Doc.Documents.HorizontalAlignment.Center, paras[0].Format.HorizontalAlignment);
            // 18 points matches 150 percent spacing on the heading's 12-point size: 12 × 1.5 = 18.
            Assert.Equal(18f, paras[1].Format.LineSpacing);
            Assert.Equal("全景学练考·自动组卷系统", word.Doc.Sections[0].HeadersFooters.Footer.Paragraphs[0].Text);
            word.Close();
        }

        [Fact]
        public void LocalAndPrivateQuestionsAreListedApartAndDeleted()
        {
            // PageQuestion: the local source lists ids up to 1000000000, the private source the ones above.
            var xuan = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_danxuan");
            var q = Question(7, 40, "公共题");
            // Only this question gets a picture; its file name a.png is what the cache check below
            // looks for.
            q.img_url = "/upload/201803/19/a.png";
            xuan.Add(q);
            xuan.Add(Question(1000000007, 40, "私有题"));

            int total;
            // The two id ranges split one table into the local list (ids up to 1000000000) and the
            // private list (ids above it).
            DataTable local = xuan.GetListFull(40, 20, 1, "id<=1000000000", "update_time desc,id desc", out total);
            DataTable mine = xuan.GetListFull(40, 20, 1, "id>1000000000", "id desc", out total);

            Assert.Equal(7, Convert.ToInt32(local.Rows[0]["id"]));
            // pro_bar: 100 once the question's picture is in the cache (the reload button then waits for a newer copy).
            LoginUser.cache_path = dir + Path.DirectorySeparatorChar;
            LoginUser.cur_major_callindex = "wps";
            LoginUser.cur_tx = "danxuan";
            Assert.Equal(0, DataLoadHelper.ReDoQuestionData(local).Rows[0]["pro_bar"]);
            // The expected cache place is cache_path, then major call index, question type and
            // question id, holding the picture's file name.
            Directory.CreateDirectory(LoginUser.cache_path + "wps\\danxuan\\7");
            File.WriteAllText(LoginUser.cache_path + "wps\\danxuan\\7\\a.png", "png");
            Assert.Equal(100, DataLoadHelper.ReDoQuestionData(local).Rows[0]["pro_bar"]);
            // The private question has an empty img_url and also reads 100 with no file in the
            // cache.
            Assert.Equal(100, DataLoadHelper.ReDoQuestionData(mine).Rows[0]["pro_bar"]);
            Assert.Equal("私有题", DESEncrypt.Decrypt(mine.Rows[0]["content"].ToString()));
            Assert.True(xuan.Delete(1000000007));
            Assert.Equal(0, xuan.GetListFull(40, 20, 1, "id>1000000000", "id desc", out total).Rows.Count);
        }

        [Fact]
        public void BasketSwapPicksAQuestionOfTheCategoryNotYetInThePaper()
        {
            // PageBasket's 换一题: the paper's ids go in quoted (",'1','2',"), one question comes back.
            var xuan = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_danxuan");
            xuan.Add(Question(1, 40, "第一题"));
            xuan.Add(Question(2, 40, "第二题"));
            xuan.Add(Question(3, 40, "第三题"));
            xuan.Add(Question(4, 50, "别科题"));

            // Questions 1 and 2 are excluded by the quoted list and question 4 sits in category
            // 50, so asking category 40 for one question can only return question 3.
            DataTable dt = xuan.GetRndList(40, ",'1','2',", "", 1, "id<=1000000000", 0).Tables[0];

            Assert.Single(dt.Rows);
            Assert.Equal("第三题", DESEncrypt.Decrypt(dt.Rows[0]["content"].ToString()));
        }

        [Fact]
        public void ShippedImportTemplatesHoldOneExampleQuestion()
        {
            // ImportXuanWindow's 下载模板: the .xlsx and .docx in MineVoUserData\Cache\ read as the import reads them.
            string cache = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MineVoUserData", "Cache", "模板_单选题多选题判断题模板");
            XSpireXls xls = new XSpireXls();
            Assert.True(xls.Open(cache + ".xlsx"));
            XSpireDoc doc = new XSpireDoc();
            doc.Open(cache + ".docx");
            // Both readers must give the same columns and row, since the import treats them alike.
            foreach (DataTable dt in new[] { xls.GetExcel(), doc.GetExcel() })
            {
                Assert.Equal(new[] { "序号", "分类", "题型", "题干", "选项A", "选项B", "选项C", "选项D", "选项E", "选项F", "标准答案", "详细解析", "难度系数" },
                    dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Single(dt.Rows);
                DataRow dr = dt.Rows[0];
                // Five cells are joined with '|' so one comparison checks them all.
                Assert.Equal("1|单选题|1+1等于几？|B|3", dr["序号"] + "|" + dr["题型"] + "|" + dr["题干"] + "|" + dr["标准答案"] + "|" + dr["难度系数"]);
                // Only the end is checked, so any text before the 4 in option D passes.
                Assert.EndsWith("4", dr["选项D"].ToString());
                Assert.Equal("", dr["选项E"].ToString());
            }
            doc.Close();
        }

        [Fact]
        public void PlansFromTheServerAreStoredOnceForTheUser()
        {
            // TestPlanWindow: a server plan is added when Exists(id, user) has not found it; the list and 删除 go by the user.
            var plans = new MineVo.BLL.sqlite_learn_test_config();
            // The check takes the plan id and the user id, so the same plan stored for another
            // user does not count.
            Assert.False(plans.Exists(5, 7));
            plans.Add(new learn_test_config { id = 5, plan_no = "P5", user_id = 7, major_id = 3, title = "我的方案", config_json = "[]", danxuan_done = "", duoxuan_done = "", panduan_done = "", jiexi_done = "", add_time = DateTime.Now });

            Assert.True(plans.Exists(5, 7));
            Assert.Equal("我的方案", plans.GetList("major_id=3 and user_id=7").Tables[0].Rows[0]["title"].ToString());
            // Delete takes the user id first, then the plan number.
            Assert.True(plans.Delete(7, "P5"));
            Assert.Equal(0, plans.GetList("major_id=3 and user_id=7").Tables[0].Rows.Count);
        }

        [Fact]
        public void PaperSharedWithAClassIsListedForItsStudents()
        {
            // TestShareWindow stores the classes and marks the paper shared (128); PageTest then lists it
            // for a student of one of them (class 34), and not for a student of another class.
            var bll = new MineVo.BLL.sqlite_learn_test("spt_");
            bll.Add(Paper("M8", "分享卷"));
            learn_test_full model = bll.GetModel("M8");
            model.orglist = ",12,34,";
            // Masking with 0x7FFFFF0F clears bits 4 to 7 and bit 31, then 128 sets 0x80; whatever
            // the nibble held it ends as 128, and the public bit 0x10 is cleared with it.
            model.is_show = (model.is_show & 0x7FFFFF0F) + 128;
            Assert.True(bll.Update(model));

            int total;
            // Student 20 of class 34 matches only through orglist ",12,34,", since the paper
            // belongs to user 7 and is no longer public.
            string student34 = "(is_show&0x00000010)=0x00000010 or orglist like '%,34,%' or (major_id=3 and user_id=20)";
            // Class 35 is not in orglist and user 21 does not own the paper, so no clause matches
            // and total is 0.
            string student35 = "(is_show&0x00000010)=0x00000010 or orglist like '%,35,%' or (major_id=3 and user_id=21)";
            Assert.Equal("M8", bll.GetList(40, 20, 1, student34, "update_time desc", out total).Tables[0].Rows[0]["test_no"].ToString());
            bll.GetList(40, 20, 1, student35, "update_time desc", out total);
            Assert.Equal(0, total);
            // Masking with 0xF0 leaves only the nibble set above, proving the update stored it.
            Assert.Equal(128, bll.GetModel("M8").is_show & 0xF0);
        }

        [Fact]
        public void SharePackageIsExportedAndImportedAgain()
        {
            // PageTest's 导出分享包 (the paper as <major>_<test_no>.t beside its files, zipped) and
            // ImportTestShareWindow (find the .t entry, unzip into the paper's folder, add the paper).
            var bll = new MineVo.BLL.sqlite_learn_test("spt_");
            var paper = Paper("M77", "分享包试卷");
            paper.danxuan = "1";
            paper.danxuan_json = "[{\"id\":1,\"content\":\"第一题\"}]";
            bll.Add(paper);
            string folder = Path.Combine(dir, "test", "M77");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "1_pic.png"), "png");
            // The entry is named <major>_<test_no>.t, here 3_M77, and holds the stored paper as
            // JSON.
            File.WriteAllText(Path.Combine(folder, "3_M77.t"), JsonHelper.ObjectToJSON(bll.GetModel("M77")));
            string package = Path.Combine(dir, "全景学练考试卷包_M77_分享包试卷.tzip");
            // The same password string must be given to Find and UnZip below to read the archive.
            ZipHelper.CreateZipFile(folder, package, "ZIP_PASSWORD_PLACEHOLDER");
            // Paper and folder are removed first, so what follows can only come from the package.
            bll.Delete("M77");
            Directory.Delete(folder, true);

            List<string> entries = ZipHelper.Find(package, "*.t", "ZIP_PASSWORD_PLACEHOLDER");
            // Without its extension the entry name splits at '_' into the major id and the test
            // number.
            string entryName = Path.GetFileNameWithoutExtension(entries[0]);
            Assert.Equal(new[] { "3", "M77" }, entryName.Split('_'));
            Assert.False(bll.Exists("M77"));
            Assert.True(ZipHelper.UnZip(package, folder, "ZIP_PASSWORD_PLACEHOLDER"));
            learn_test_full imported = JsonHelper.JSONToObject<learn_test_full>(FileHelper.GetTxtFile(Path.Combine(folder, entryName + ".t")));
            // Add returns the new row's id, which is positive on success.
            Assert.True(bll.Add(imported) > 0);

            Assert.Equal("分享包试卷", bll.GetModel("M77").title);
            Assert.Equal(paper.danxuan_json, bll.GetModel("M77").danxuan_json);
            Assert.Equal("png", File.ReadAllText(Path.Combine(folder, "1_pic.png")));
        }

        [Fact]
        public void ClassReportIsExportedToExcel()
        {
            // TestReportWindow's 导出: the scores, named after the paper, in a workbook.
            var dt = new DataTable();
            foreach (string c in new[] { "id", "name", "sex", "score_danxuan", "score_total" })
            {
                // Text for name and sex, integers for the id and score columns.
                dt.Columns.Add(c, c == "name" || c == "sex" ? typeof(string) : typeof(int));
            }
            dt.Rows.Add(1, "张三", "男", 30, 88);
            dt.Rows.Add(2, "李四", "女", 28, 91);
            // The table name goes into the file and is asserted as the read-back table's name.
            dt.TableName = "M77";
            string path = Path.Combine(dir, "report.xlsx");

            SpireXlsHelper.ExportDTtoExcel(dt, "", path);

            XSpireXls xls = new XSpireXls();
            xls.Open(path);
            DataTable back = xls.GetExcel();
            Assert.Equal("M77", back.TableName);
            Assert.Equal(2, back.Rows.Count);
            Assert.Equal("李四", back.Rows[1]["name"].ToString());
            // Values come back as text, so the integer 91 is compared as "91".
            Assert.Equal("91", back.Rows[1]["score_total"].ToString());
        }

        [Fact]
        public void CloudUpdateAsksForWhatIsNewerThanTheLocalQuestions()
        {
            // CheckAndUpdateWindow asks the cloud for the questions of each type newer than the newest local one.
            var xuan = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_danxuan");
            var q = Question(5, 40, "云端题");
            q.update_time = new DateTime(2026, 3, 1, 10, 0, 0);
            xuan.Add(q);

            // The result is the newest update_time written to the second with ".999" as
            // milliseconds.
            Assert.Equal("2026-03-01 10:00:00.999", xuan.MaxDateTimeString());
        }

        [Fact]
        public void AnswerSheetsAreListedPageByPage()
        {
            // PageHistory: the user's results with their paper's title, newest first, 20 a page.
            var bll = new MineVo.BLL.sqlite_learn_test("spt_");
            // Add returns the new paper's id, which the results use as test_id so the list can
            // join the paper's title.
            int testId = bll.Add(Paper("M5", "期中测验"));
            var results = new MineVo.BLL.sqlite_learn_test_result("spt_");
            // Each result is a minute later than the one before, so R0 is the oldest and R22 the
            // newest.
            for (int i = 0; i < 23; i++)
            {
                results.Add(new learn_test_result { result_no = "R" + i, test_id = testId, test_no = "M5", user_id = 7, score_total = i, add_time = DateTime.Now.AddMinutes(i) });
            }
            // A result of user 8 is added so the count of 23 shows the list keeps only the current
            // user's rows.
            results.Add(new learn_test_result { result_no = "X", test_id = testId, test_no = "M5", user_id = 8, add_time = DateTime.Now });

            LoginUser.modelUser = new users { id = 7 };
            DataTable all = DataLoadHelper.GetLocalTestResultData();
            // Page 2 of 20 holds rows 21 to 23; newest first, those are R2, R1 and R0, so its
            // third row is R0.
            DataTable page2 = PagingHelper.CreatePagingTable(all, 20, 2);

            Assert.Equal(23, all.Rows.Count);
            Assert.Equal("期中测验", all.Rows[0]["title"].ToString());
            Assert.Equal(3, page2.Rows.Count);
            Assert.Equal("R0", results.GetModel(Convert.ToInt32(page2.Rows[2]["id"])).result_no);
        }

        [Fact]
        public void BoughtMajorsAreReadAgainFromTheCloud()
        {
            // PageTest and PageQuestion refresh through ChkUserLevel; their VIP rules look the current major up in the answer.
            using (var server = new LocalHttpServer())
            {
                server.Add("/tools/app_ajax.ashx", "[{\"major_id\":5,\"major_title\":\"WPS\"}]");
                LoginUser.apiurl = "http://" + server.Host;
                LoginUser.sysUserType = LearnUserTypeEnum.Open;
                LoginUser.modelUser = new users { id = 7 };
                // The list starts empty, so finding major 5 afterwards shows it was filled from
                // the server's answer.
                LoginUser.listOrderMajor = new List<learn_order_major>();

                DataLoadHelper.ChkUserLevel();

                Assert.NotNull(LoginUser.listOrderMajor.Find(p => p.major_id == 5));
                Assert.Null(LoginUser.listOrderMajor.Find(p => p.major_id == 6));
            }
        }

        [Fact]
        public async Task AiQuestionIsPostedToTheChatServiceAndItsAnswerReturned()
        {
            // Binding port 0 gets a free port from the system; the probe is stopped so
            // HttpListener can take that port.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string body = null, auth = null;
            // Serves exactly one request: keeps its body and Authorization header, then replies
            // with a chat-completions shaped answer whose first choice holds the message.
            var server = new Thread(() =>
            {
                var ctx = listener.GetContext();
                body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                auth = ctx.Request.Headers["Authorization"];
                byte[] reply = Encoding.UTF8.GetBytes("{\"choices\":[{\"index\":0,\"message\":{\"role\":\"assistant\",\"content\":\"按 Ctrl+C 复制。\"}}]}");
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                ctx.Response.Close();
            });
            server.Start();
            DeepSeekHelper.ApiUrl = "http://127.0.0.1:" + port + "/chat/completions";
            DeepSeekHelper.ApiKey = "test-key";
            try
            {
                string answer = await DeepSeekHelper.CallDeepSeekAPI("如何复制？");

                // Joining the thread ensures body and auth are written before they are read.
                server.Join();
                Assert.Equal("按 Ctrl+C 复制。", answer);
                Assert.Equal("Bearer test-key", auth);
                Assert.Contains("\"content\":\"如何复制？\"", body);
                Assert.Contains("\"role\":\"user\"", body);
            }
            finally
            {
                // Both settings are static, so they are cleared even when an assertion fails,
                // leaving no endpoint or key for other tests.
                DeepSeekHelper.ApiUrl = DeepSeekHelper.ApiKey = "";
                listener.Close();
            }
        }

        [Fact]
        public async Task AiWithoutAKeyAnswersWithTheErrorThePageShows()
        {
            DeepSeekHelper.ApiUrl = "http://127.0.0.1:9/chat/completions";
            DeepSeekHelper.ApiKey = "";
            // With an empty key the call fails with InvalidOperationException, and its message
            // names the DeepSeekApiKey setting.
            var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => DeepSeekHelper.CallDeepSeekAPI("你好"));
            Assert.Contains("DeepSeekApiKey", ex.Message);
            DeepSeekHelper.ApiUrl = "";
        }
    }
}
