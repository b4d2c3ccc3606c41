using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace SymeTec.Common
{
    /// <summary>
    /// JSON on JavaScriptSerializer, as in the updater's Base class: dates are written as
    /// "yyyy-MM-dd HH:mm:ss" local time instead of "\/Date(ms)\/".
    /// </summary>
    public static class JsonHelper
    {
        public static string ObjectToJSON(object obj)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            jss.MaxJsonLength = Int32.MaxValue;
            try
            {
                string json = jss.Serialize(obj);
                return Regex.Replace(json, @"\\/Date\((\d+)\)\\/", match =>
                {
                    DateTime dt = new DateTime(1970, 1, 1);
                    dt = dt.AddMilliseconds(long.Parse(match.Groups[1].Value));
                    dt = dt.ToLocalTime();
                    return dt.ToString("yyyy-MM-dd HH:mm:ss");
                });
            }
            catch (Exception ex)
            {
                throw new Exception("JSONHelper.ObjectToJSON(): " + ex.Message);
            }
        }

        public static T JSONToObject<T>(string jsonText)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            jss.MaxJsonLength = Int32.MaxValue;
            try
            {
                return jss.Deserialize<T>(jsonText);
            }
            catch (Exception ex)
            {
                throw new Exception("JSONHelper.JSONToObject(): " + ex.Message);
            }
        }

        /// <summary>
        /// The rows as a JSON array of objects, one property per column (DBNull as null); an empty
        /// table gives "[]".
        /// </summary>
        public static string DataTableToJSON(DataTable dt)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            foreach (DataRow dr in dt.Rows)
            {
                Dictionary<string, object> row = new Dictionary<string, object>();
                foreach (DataColumn dc in dt.Columns)
                {
                    row.Add(dc.ColumnName, dr[dc] == DBNull.Value ? null : dr[dc]);
                }
                rows.Add(row);
            }
            return ObjectToJSON(rows);
        }

        /// <summary>
        /// A JSON array of objects as a table: the columns are the first object's properties, typed
        /// by its values (string where the value is null). Text that is not such an array gives an
        /// empty table.
        /// </summary>
        public static DataTable ToDataTable(string json)
        {
            DataTable dt = new DataTable();
            try
            {
                List<Dictionary<string, object>> rows = JSONToObject<List<Dictionary<string, object>>>(json);
                foreach (Dictionary<string, object> row in rows)
                {
                    if (dt.Columns.Count == 0)
                    {
                        foreach (KeyValuePair<string, object> pair in row)
                        {
                            dt.Columns.Add(pair.Key, pair.Value == null ? typeof(string) : pair.Value.GetType());
                        }
                    }
                    DataRow dr = dt.NewRow();
                    foreach (KeyValuePair<string, object> pair in row)
                    {
                        dr[pair.Key] = pair.Value ?? DBNull.Value;
                    }
                    dt.Rows.Add(dr);
                }
            }
            catch
            {
            }
            return dt;
        }

        /// <summary>
        /// One table with a column for each public property of T and a row for each item.
        /// </summary>
        public static DataSet ListToDataSet<T>(List<T> list)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable(typeof(T).Name);
            PropertyInfo[] props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo p in props)
            {
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                dt.Columns.Add(p.Name, t);
            }
            if (list != null)
            {
                foreach (T item in list)
                {
                    DataRow row = dt.NewRow();
                    foreach (PropertyInfo p in props)
                    {
                        row[p.Name] = p.GetValue(item, null) ?? DBNull.Value;
                    }
                    dt.Rows.Add(row);
                }
            }
            ds.Tables.Add(dt);
            return ds;
        }
    }
}
