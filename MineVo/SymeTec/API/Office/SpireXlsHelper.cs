using System.Data;
using Spire.Xls;

namespace SymeTec.API.Office
{
    /// <summary>
    /// Writes tables to Excel workbooks (.xlsx) through Spire.Xls.
    /// </summary>
    public static class SpireXlsHelper
    {
        /// <summary>
        /// Saves the table as the first sheet of a new workbook, named after the table: the title in
        /// the first row when one is given, then the column names and the rows.
        /// </summary>
        public static void ExportDTtoExcel(DataTable dt, string title, string fileName)
        {
            Workbook book = new Workbook();
            Worksheet sheet = book.Worksheets[0];
            if (dt.TableName != "")
            {
                sheet.Name = dt.TableName;
            }
            int row = 1;
            if (title != "")
            {
                sheet.Range[1, 1].Text = title;
                row = 2;
            }
            sheet.InsertDataTable(dt, true, row, 1);
            book.SaveToFile(fileName, ExcelVersion.Version2010);
        }
    }
}
