using System.Data;

namespace SymeTec.Common
{
    public static class DataTableHelper
    {
        /// <summary>
        /// The rows (e.g. of DataTable.Select) copied into a new table of the same columns; null
        /// when there are none.
        /// </summary>
        public static DataTable ToDataTable(DataRow[] rows)
        {
            if (rows == null || rows.Length == 0)
            {
                return null;
            }
            DataTable dt = rows[0].Table.Clone();
            foreach (DataRow row in rows)
            {
                dt.ImportRow(row);
            }
            return dt;
        }
    }
}
