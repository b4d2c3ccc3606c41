using System;
using System.Collections.Generic;

namespace SymeTec.Common
{
    public static class Office
    {
        // Clause keywords of Access SQL and the keys they are filed under, longest first.
        private static readonly string[][] Clauses =
        {
            new[] { "insert into", "insertinto" }, new[] { "transform", "transform" }, new[] { "order by", "orderby" },
            new[] { "group by", "groupby" }, new[] { "select", "select" }, new[] { "update", "update" },
            new[] { "delete", "delete" }, new[] { "having", "having" }, new[] { "where", "where" },
            new[] { "pivot", "pivot" }, new[] { "from", "from" }, new[] { "set", "set" }
        };

        /// <summary>
        /// Splits query SQL that has one clause a line (as Access stores it, e.g. "select a, b\r\nfrom t\r\n
        /// where a>1") into its clauses: key = clause name without spaces (insertinto, select, update, set,
        /// delete, from, where, orderby, groupby, having, transform, pivot), value = the rest of the clause,
        /// trimmed. A line that starts with no keyword continues the clause before it. tag names the clause the
        /// caller will read; all clauses are returned.
        /// </summary>
        public static Dictionary<string, string> GetSqlTag(string sql, string tag)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            string key = null;
            foreach (string raw in sql.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string line = raw.Trim();
                if (line == "")
                {
                    continue;
                }
                string[] clause = Array.Find(Clauses, c => line.StartsWith(c[0] + " ", StringComparison.OrdinalIgnoreCase)
                    || line.Equals(c[0], StringComparison.OrdinalIgnoreCase));
                if (clause != null)
                {
                    key = clause[1];
                    dict[key] = line.Substring(clause[0].Length).Trim();
                }
                else if (key != null)
                {
                    dict[key] = (dict[key] + " " + line).Trim();
                }
            }
            return dict;
        }
    }
}
