using System;
using System.Data;

namespace SymeTec.Common
{
    /// <summary>
    /// Builds the count and page queries around a plain select. pageIndex starts at 1.
    /// </summary>
    public static class PagingHelper
    {
        public static string CreateCountingSql(string sql)
        {
            return "select count(1) as count from (" + sql + ") as T";
        }

        /// <summary>
        /// row_number() paging (SQL Server; SQLite 3.25 and later also runs it).
        /// </summary>
        public static string CreatePagingSql(int recordCount, int pageSize, int pageIndex, string sql, string orderField)
        {
            int first = (pageIndex - 1) * pageSize + 1;
            int last = pageIndex * pageSize;
            return "select * from (select row_number() over (order by " + orderField + ") as row_number, * from (" + sql
                + ") as T) as TT where row_number between " + first + " and " + last;
        }

        /// <summary>
        /// LIMIT/OFFSET paging for SQLite.
        /// </summary>
        public static string CreatePagingSqlite(int recordCount, int pageSize, int pageIndex, string sql, string orderField)
        {
            return "select * from (" + sql + ") as T order by " + orderField + " limit " + pageSize + " offset " + (pageIndex - 1) * pageSize;
        }

        /// <summary>
        /// Page pageIndex of the table's rows, pageSize rows a page, as a new table of the same
        /// columns; empty past the last page.
        /// </summary>
        public static DataTable CreatePagingTable(DataTable dt, int pageSize, int pageIndex)
        {
            DataTable page = dt.Clone();
            int last = Math.Min(pageIndex * pageSize, dt.Rows.Count);
            for (int i = (pageIndex - 1) * pageSize; i < last; i++)
            {
                page.ImportRow(dt.Rows[i]);
            }
            return page;
        }
    }
}
