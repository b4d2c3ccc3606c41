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
    /// import's reading of the workbook through XSpireXls.
    /// </summary>
    public class CampusTests
    {
        [Fact]
        public void UserTemplateHoldsTheColumnsTheImportReads()
        {
            XSpireXls excel = new XSpireXls();
            Assert.True(excel.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "模板_用户信息.xlsx")));
            DataTable dt = excel.GetExcel();

            Assert.Equal(new[] { "身份", "班级识别码", "账号", "姓名", "性别", "密码" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Empty(dt.Rows);
        }
    }
}
