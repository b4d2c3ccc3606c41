using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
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

// The data tests share DbHelperSQLite's one connection string, so the test classes take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MineVo.Tests
{
    /// <summary>
    /// The question bank's and the papers' jobs of the personal edition, through the classes the pages and
    /// windows call, on a SQLite file made from the shipped schema and on files the tests write.
    /// </summary>
    public class BankTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "minevo-bank-" + Guid.NewGuid().ToString("N"));

        public BankTests()
        {
            Directory.CreateDirectory(dir);
            DbHelperSQLite.connectionString = "Data Source=" + Path.Combine(dir, "db.db");
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sqlite.sql"));
            using (var conn = new SQLiteConnection(DbHelperSQLite.connectionString))
            {
                conn.Open();
                new SQLiteCommand(schema, conn).ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void PaperListOfASubjectHoldsOnlyThatSubjectsPapers()
        {
            // PageTest.LoadData's filter for the local papers: public, shared with the user's class, or the user's own.
            var bll = new MineVo.BLL.sqlite_learn_test("spt_");
            bll.Add(new learn_test_full { test_no = "M40", title = "Subject 40", class_list = ",1,40,", is_show = 16, add_time = DateTime.Now, update_time = DateTime.Now });
            bll.Add(new learn_test_full { test_no = "M50", title = "Subject 50", class_list = ",1,50,", is_show = 16, user_id = 7, major_id = 3, add_time = DateTime.Now, update_time = DateTime.Now });
            string strWhere = "(is_show&0x00000010)=0x00000010 or orglist like '%,12,%' or (major_id=3 and user_id=7)";

            int total;
            DataTable dt = bll.GetList(40, 20, 1, strWhere, "update_time desc", out total).Tables[0];

            Assert.Equal(1, total);
            Assert.Equal("M40", dt.Rows[0]["test_no"].ToString());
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
            myword.InsertContent(docx, "1.Which key copies?");
            myword.InsertContent(docx, "Ctrl+C            Ctrl+V            \r\nCtrl+X            Ctrl+Z            ", 150, 12, "宋体", Spire.Doc.Documents.HorizontalAlignment.Left, false);
            string saved = "";
            myword.CreateDocx("", ref saved);

            Assert.Equal(path, saved);
            XSpireDoc word = new XSpireDoc();
            word.Open(path);
            var paras = word.Doc.Sections[0].Paragraphs;
            Assert.Equal(5, paras.Count);
            Assert.Equal("期中测验", paras[0].Text);
            Assert.Equal("Ctrl+X            Ctrl+Z            ", paras[4].Text);
            string remarks;
            Assert.Equal("黑体", word.GetRangePro("期中测验", "font", "name", out remarks));
            Assert.Equal("16", word.GetRangePro("期中测验", "font", "size", out remarks));
            Assert.Equal(Spire.Doc.Documents.HorizontalAlignment.Center, paras[0].Format.HorizontalAlignment);
            Assert.Equal(18f, paras[1].Format.LineSpacing);
            Assert.Equal("全景学练考·自动组卷系统", word.Doc.Sections[0].HeadersFooters.Footer.Paragraphs[0].Text);
            word.Close();
        }

        [Fact]
        public async Task AiQuestionIsPostedToTheChatServiceAndItsAnswerReturned()
        {
            var listener = new HttpListener();
            int port = new Random().Next(20000, 40000);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string body = null, auth = null;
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

                server.Join();
                Assert.Equal("按 Ctrl+C 复制。", answer);
                Assert.Equal("Bearer test-key", auth);
                Assert.Contains("\"content\":\"如何复制？\"", body);
                Assert.Contains("\"role\":\"user\"", body);
            }
            finally
            {
                DeepSeekHelper.ApiUrl = DeepSeekHelper.ApiKey = "";
                listener.Close();
            }
        }

        [Fact]
        public async Task AiWithoutAKeyAnswersWithTheErrorThePageShows()
        {
            DeepSeekHelper.ApiUrl = "http://127.0.0.1:9/chat/completions";
            DeepSeekHelper.ApiKey = "";
            var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => DeepSeekHelper.CallDeepSeekAPI("你好"));
            Assert.Contains("DeepSeekApiKey", ex.Message);
            DeepSeekHelper.ApiUrl = "";
        }
    }
}
