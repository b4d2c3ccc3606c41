using System;
using System.Data;
using System.IO;
using System.Linq;
using MineVo.DBUtility;
using Xunit;

namespace MineVo.Tests
{
    /// <summary>
    /// The campus edition's jobs that run without the campus server (SQL Server) and without WPF: the user
    /// import's reading of the workbook through XSpireXls, and that campus users and the licence row are
    /// asked of the campus server, not of the local SQLite file.
    /// </summary>
    public class CampusTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "minevo-campus-" + Guid.NewGuid().ToString("N"));

        public CampusTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void ImportOfAFileThatIsNotAWorkbookFindsNoRows()
        {
            string path = Path.Combine(dir, "users.xlsx");
            File.WriteAllText(path, "账号,姓名");
            XSpireXls excel = new XSpireXls();

            Assert.False(excel.Open(path));
            Assert.Empty(excel.GetExcel().Select());
        }

        [Fact]
        public void UserTemplateHoldsTheColumnsTheImportReads()
        {
            XSpireXls excel = new XSpireXls();
            Assert.True(excel.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "模板_用户信息.xlsx")));
            DataTable dt = excel.GetExcel();

            Assert.Equal(new[] { "身份", "班级识别码", "账号", "姓名", "性别", "密码" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Empty(dt.Rows);
        }

        [Fact]
        public void CampusLoginAsksTheCampusServer()
        {
            DbHelperSQL.connectionString = "Data Source=tcp:127.0.0.1,1;Initial Catalog=db_spt;User ID=sa;Password=x;Connect Timeout=2";

            Assert.ThrowsAny<System.Data.Common.DbException>(() => new MineVo.BLL.learn_users("spt_").GetModel("s1", "pw", false));
            Assert.ThrowsAny<System.Data.Common.DbException>(() => new MineVo.BLL.learn_cache("spt_").GetModel("license"));
        }
    }
}
