/*
 * Each test writes a workbook with ClosedXML into a temporary folder for the instance, opens it
 * with XSpireXls and compares the strings its getters return. The getters also hand back a label
 * through remarks. ClosedXML writes no chart, so AddChart adds the drawing and chart parts with
 * DocumentFormat.OpenXml after the save. Open must succeed before any getter is called. A file
 * that is not a workbook, or a missing file, makes Open return false.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using MineVo.DBUtility;
using Xunit;

namespace MineVo.Tests
{
    /// <summary>
    /// Builds .xlsx files with ClosedXML and DocumentFormat.OpenXml and reads them through XSpireXls the
    /// way the user and question imports (GetExcel) and the Excel scorer (MainWindow.Results GetExcel) do.
    /// </summary>
    public class ExcelTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps each instance's files apart.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "minevo-xls-" + Guid.NewGuid().ToString("N"));

        public ExcelTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// The using disposes the workbook once it is saved, so it cannot be used after Save; the
        /// path is returned for Open.
        /// </summary>
        string Save(XLWorkbook wb, string name)
        {
            string path = Path.Combine(dir, name);
            using (wb) wb.SaveAs(path);
            return path;
        }

        [Fact]
        public void UserImportReadsTheFirstSheetWithItsHeaderAsColumns()
        {
            var wb = new XLWorkbook();
            // The header row on the first sheet becomes the column names.
            var ws = wb.AddWorksheet("用户");
            ws.Cell("A1").Value = "身份"; ws.Cell("B1").Value = "班级识别码"; ws.Cell("C1").Value = "账号";
            // Account 1001 is a number in the cell, but it reads back as the string "1001".
            ws.Cell("A2").Value = "学生"; ws.Cell("B2").Value = "C01"; ws.Cell("C2").Value = 1001;
            // B3 is left blank, and its value is empty after Trim.
            ws.Cell("A3").Value = "教师"; ws.Cell("C3").Value = "t01";
            // The second sheet is never read.
            wb.AddWorksheet("其他").Cell("A1").Value = "不读";
            var excel = new XSpireXls();

            Assert.True(excel.Open(Save(wb, "users.xlsx")));
            // Select() returns the data rows only: 2 rows, without the header.
            DataRow[] rows = excel.GetExcel().Select();

            Assert.Equal(new[] { "身份", "班级识别码", "账号" }, rows[0].Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(2, rows.Length);
            Assert.Equal("学生", rows[0]["身份"].ToString());
            Assert.Equal("1001", rows[0]["账号"].ToString());
            Assert.Equal("", rows[1]["班级识别码"].ToString().Trim());
        }

        [Fact]
        public void ExcelTaskIsGradedOnCellsFormatsPageSetupAndChart()
        {
            var wb = new XLWorkbook();
            var ws = wb.AddWorksheet("成绩");
            // 3.14159 shown with "0.00" reads back as text "3.14". The SUM in A2 shown with "0.0"
            // reads as "3.1".
            ws.Cell("A1").Value = 3.14159;
            ws.Cell("A1").Style.NumberFormat.Format = "0.00";
            ws.Cell("A2").FormulaA1 = "SUM(A1:A1)";
            ws.Cell("A2").Style.NumberFormat.Format = "0.0";
            ws.Cell("B1").Value = "标题";
            ws.Cell("B1").Style.Font.FontName = "黑体";
            ws.Cell("B1").Style.Font.Bold = true;
            ws.PageSetup.PageOrientation = XLPageOrientation.Landscape;
            wb.AddWorksheet("空");
            string path = Save(wb, "answer.xlsx");
            AddChart(path, "成绩");
            var excel = new XSpireXls();
            string remarks;

            Assert.True(excel.Open(path));
            // No author was set, so the answer is empty.
            Assert.Equal("", excel.GetWorkBookPro("workbook[1]", "", "", "author", out remarks));
            Assert.Equal("3.14", excel.GetSheetPro("sheets[成绩]", "range[A1]", "", "text", out remarks));
            Assert.Equal("内容", remarks);
            Assert.Equal("0.00", excel.GetSheetPro("sheets[成绩]", "range[A1]", "", "numberformat", out remarks));
            // The formula check gives the shown value and a flag joined by a colon.
            Assert.Equal("3.1:true", excel.GetSheetPro("sheets[成绩]", "range[A2]", "formula", "sum", out remarks));
            // A two-cell range gives the texts of its cells joined by a comma.
            Assert.Equal("3.14,3.1", excel.GetSheetPro("sheets[成绩]", "range[A1:A2]", "", "text", out remarks));
            Assert.Equal("黑体", excel.GetSheetPro("sheets[成绩]", "range[B1]", "font", "name", out remarks));
            Assert.Equal("True", excel.GetSheetPro("sheets[成绩]", "range[B1]", "font", "bold", out remarks));
            // The upper-case SHEETS key still finds the sheet. A missing sheet gives "" rather
            // than "False".
            Assert.Equal("True", excel.GetSheetPro("SHEETS[成绩]", "", "", "exists", out remarks));
            Assert.Equal("", excel.GetSheetPro("sheets[缺失]", "", "", "exists", out remarks));
            Assert.Equal("Landscape", excel.GetPageSetup("sheets[成绩]", "pagesetup", "", "orientation", out remarks));
            Assert.Equal("页面方向", remarks);
            // These values come from the chart XML in AddChart. barDir col with clustered grouping
            // reads as ColumnClustered, and sz 1600 reads as a 16 pt font. legendPos b gives
            // Bottom, showVal 1 with outEnd gives the data label triple, and fill FFFF00 gives
            // yellow.
            Assert.Equal("ColumnClustered", excel.GetChartPro("sheets[成绩]", "chart", "", "type", out remarks));
            Assert.Equal("成绩图", excel.GetChartPro("sheets[成绩]", "chart", "", "title", out remarks));
            Assert.Equal("图表 1", excel.GetChartPro("sheets[成绩]", "chart", "", "name", out remarks));
            Assert.Equal("True", excel.GetChartPro("sheets[成绩]", "chart", "charttitle", "fontbold", out remarks));
            Assert.Equal("16", excel.GetChartPro("sheets[成绩]", "chart", "charttitle", "fontsize", out remarks));
            Assert.Equal("Bottom", excel.GetChartPro("sheets[成绩]", "chart", "legend", "position", out remarks));
            Assert.Equal("[True,False,OutsideEnd]", excel.GetChartPro("sheets[成绩]", "chart", "", "datalabel", out remarks));
            Assert.Equal("Color [A=255, R=255, G=255, B=0]", excel.GetChartPro("sheets[成绩]", "chart", "chartarea", "forecolor", out remarks));
            // Two default columns (64 px) by four default rows (15 pt), moving but not sizing with the cells.
            Assert.Equal("96,60", excel.GetChartPro("sheets[成绩]", "chart", "chartarea", "size", out remarks));
            // These flags come from editAs='oneCell' on the anchor.
            Assert.Equal("False,True", excel.GetChartPro("sheets[成绩]", "chart", "chartarea", "property", out remarks));
            // A sheet without a chart answers nothing.
            Assert.Equal("", excel.GetChartPro("sheets[空]", "chart", "", "type", out remarks));
        }

        [Fact]
        public void RangeRulesFindMergedCellsNamesFillsAndConditionalFormats()
        {
            var wb = new XLWorkbook();
            var ws = wb.AddWorksheet("Data");
            // The merged area A1:B1 holds 2 cells, so A1 reports "2", while D1, which is not
            // merged, reports "".
            ws.Range("A1:B1").Merge();
            ws.Range("C1:C3").AddToNamed("分数");
            // Only D1 is filled, so for D1:D2 the second color is Transparent.
            ws.Cell("D1").Style.Fill.BackgroundColor = XLColor.FromArgb(255, 0, 0);
            // The rule applies to C1:C3 when a value is above 60 and sets bold and a green fill.
            ws.Range("C1:C3").AddConditionalFormat().WhenGreaterThan(60).Font.SetBold().Fill.SetBackgroundColor(XLColor.FromArgb(0, 255, 0));
            var excel = new XSpireXls();
            string remarks;

            Assert.True(excel.Open(Save(wb, "ranges.xlsx")));
            Assert.Equal("2", excel.GetSheetPro("sheets[Data]", "range[A1]", "", "mergecells", out remarks));
            Assert.Equal("", excel.GetSheetPro("sheets[Data]", "range[D1]", "", "mergecells", out remarks));
            Assert.Equal("分数", excel.GetSheetPro("sheets[Data]", "range[C1:C3]", "", "name", out remarks));
            Assert.Equal("Color [A=255, R=255, G=0, B=0],Color [Transparent]",
                excel.GetSheetPro("sheets[Data]", "range[D1:D2]", "fill", "color", out remarks));
            Assert.Equal("Color [A=255, R=255, G=0, B=0]", excel.GetSheetPro("sheets[Data]", "range[D1]", "fill", "color", out remarks));
            // The rule text has one item per line: the address, the operation, the formula and
            // bold, ending with the fill color.
            string rule = excel.GetSheetPro("sheets[Data]", "range[C1:C3]", "conditionalformats", "cellvalue", out remarks);
            Assert.Equal(new[] { "C1:C3", "操作：GreaterThan", "公式：60", "粗体：True" }, rule.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Take(4));
            Assert.EndsWith("填充颜色：Color [A=255, R=0, G=255, B=0]", rule);
            // The group address must match the asked address exactly.
            Assert.Equal("", excel.GetSheetPro("sheets[Data]", "range[C1:C2]", "conditionalformats", "cellvalue", out remarks));
        }

        [Fact]
        public void PivotTableHeaderFlagsAreReadApart()
        {
            var wb = new XLWorkbook();
            var ws = wb.AddWorksheet("成绩");
            ws.Cell("A1").Value = "班级"; ws.Cell("B1").Value = "分数";
            ws.Cell("A2").Value = "一班"; ws.Cell("B2").Value = 90;
            // The pivot table at D1 uses A1:B2 as its source, and pivottables[1] below counts from
            // 1.
            var pt = ws.PivotTables.Add("透视表1", ws.Cell("D1"), ws.Range("A1:B2"));
            pt.RowLabels.Add("班级");
            pt.Values.Add("分数");
            // The row and column header flags are set opposite ways, so reading one in place of
            // the other would fail.
            pt.ShowRowHeaders = true;
            pt.ShowColumnHeaders = false;
            var excel = new XSpireXls();
            string remarks;

            Assert.True(excel.Open(Save(wb, "pivot.xlsx")));
            Assert.Equal("True", excel.GetPivotTablePro("sheets[成绩]", "pivottables[1]", "", "rowheader", out remarks));
            Assert.Equal("False", excel.GetPivotTablePro("sheets[成绩]", "pivottables[1]", "", "colheader", out remarks));
        }

        [Fact]
        public void AFileThatIsNotAWorkbookDoesNotOpen()
        {
            // The file has the .xlsx extension but holds plain text. Open returns false for it, as
            // it does for a path that does not exist.
            string path = Path.Combine(dir, "notes.xlsx");
            File.WriteAllText(path, "这不是工作簿");

            Assert.False(new XSpireXls().Open(path));
            Assert.False(new XSpireXls().Open(Path.Combine(dir, "missing.xlsx")));
        }

        // Excel keeps a chart in a drawing part of the sheet; ClosedXML writes none, so the test adds one.
        static void AddChart(string path, string sheetName)
        {
            // The package is opened for editing, and the changes are saved when it is disposed.
            using (var doc = SpreadsheetDocument.Open(path, true))
            {
                var wbp = doc.WorkbookPart;
                // The sheet is found by name, and its part is found through the relationship id on
                // the Sheet element.
                var wsp = (WorksheetPart)wbp.GetPartById(wbp.Workbook.Descendants<Sheet>().First(s => s.Name == sheetName).Id);
                var drawing = wsp.AddNewPart<DrawingsPart>();
                // The chart part gets the fixed id rIdChart1, which the c:chart element in the
                // drawing refers to, so the two must match.
                Write(drawing.AddNewPart<ChartPart>("rIdChart1"),
                    "<c:chartSpace xmlns:c='http://schemas.openxmlformats.org/drawingml/2006/chart' xmlns:a='http://schemas.openxmlformats.org/drawingml/2006/main'><c:chart>" +
                    "<c:title><c:tx><c:rich><a:bodyPr/><a:p><a:r><a:rPr sz='1600' b='1'/><a:t>成绩图</a:t></a:r></a:p></c:rich></c:tx><c:overlay val='0'/></c:title>" +
                    "<c:plotArea><c:barChart><c:barDir val='col'/><c:grouping val='clustered'/><c:ser><c:idx val='0'/><c:order val='0'/>" +
                    "<c:dLbls><c:dLblPos val='outEnd'/><c:showVal val='1'/></c:dLbls><c:val><c:numRef><c:f>成绩!$A$1:$A$2</c:f></c:numRef></c:val></c:ser>" +
                    "<c:axId val='1'/><c:axId val='2'/></c:barChart></c:plotArea><c:legend><c:legendPos val='b'/><c:overlay val='0'/></c:legend></c:chart>" +
                    "<c:spPr><a:solidFill><a:srgbClr val='FFFF00'/></a:solidFill></c:spPr></c:chartSpace>");
                // The anchor runs from column 3, row 1 to column 5, row 5, all zero-based, and
                // names the frame 图表 1.
                Write(drawing,
                    "<xdr:wsDr xmlns:xdr='http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing' xmlns:a='http://schemas.openxmlformats.org/drawingml/2006/main'>" +
                    "<xdr:twoCellAnchor editAs='oneCell'><xdr:from><xdr:col>3</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>1</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:from>" +
                    "<xdr:to><xdr:col>5</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>5</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:to>" +
                    "<xdr:graphicFrame macro=''><xdr:nvGraphicFramePr><xdr:cNvPr id='2' name='图表 1'/><xdr:cNvGraphicFramePr/></xdr:nvGraphicFramePr>" +
                    "<xdr:xfrm><a:off x='0' y='0'/><a:ext cx='0' cy='0'/></xdr:xfrm><a:graphic><a:graphicData uri='http://schemas.openxmlformats.org/drawingml/2006/chart'>" +
                    "<c:chart xmlns:c='http://schemas.openxmlformats.org/drawingml/2006/chart' xmlns:r='http://schemas.openxmlformats.org/officeDocument/2006/relationships' r:id='rIdChart1'/>" +
                    "</a:graphicData></a:graphic></xdr:graphicFrame><xdr:clientData/></xdr:twoCellAnchor></xdr:wsDr>");
                // The Drawing element ties the sheet to the drawing part through its relationship
                // id. Without it, the sheet does not reference the drawing.
                wsp.Worksheet.Append(new Drawing { Id = wsp.GetIdOfPart(drawing) });
            }
        }

        /// <summary>
        /// FileMode.Create replaces whatever the part held, and the XML is written through the
        /// StreamWriter.
        /// </summary>
        static void Write(OpenXmlPart part, string xml)
        {
            using (var w = new StreamWriter(part.GetStream(FileMode.Create))) w.Write(xml);
        }
    }
}
