/*
 * Wraps JavaScriptSerializer to convert between JSON text and objects, with the length limit
 * raised to Int32.MaxValue. When serializing, it rewrites the serializer's \/Date(ms)\/ stamps as
 * local "yyyy-MM-dd HH:mm:ss" text. A failure in either direction is rethrown as a plain Exception
 * that carries the method name and the original message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace XWin10.Common
{
    /// <summary>
    /// Json 转换（JavaScriptSerializer）
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// 将 Json 对象转换为键值字典
        /// </summary>
        public static Dictionary<string, object> DataRowFromJSON(string jsonText)
        {
            // A top-level JSON array or scalar can't become a dictionary, so it ends up as the
            // wrapped exception thrown by JSONToObject.
            return JSONToObject<Dictionary<string, object>>(jsonText);
        }

        /// <summary>
        /// 将对象转换为Json
        /// </summary>
        public static string ObjectToJSON(object obj)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            jss.MaxJsonLength = Int32.MaxValue;
            try
            {
                string Json = jss.Serialize(obj);
                // For example, "\/Date(0)\/" is the epoch in UTC, which becomes "1970-01-01
                // 08:00:00" on a machine at UTC+8; the surrounding quotes stay, so the result is
                // still a JSON string.
                Json = Regex.Replace(Json, @"\\/Date\((\d+)\)\\/", match =>
                {
                    DateTime dt = new DateTime(1970, 1, 1);
                    dt = dt.AddMilliseconds(long.Parse(match.Groups[1].Value));
                    // The DateTime built above has Kind Unspecified, and ToLocalTime treats that
                    // as UTC, so the millisecond count is read as UTC time.
                    dt = dt.ToLocalTime();
                    return dt.ToString("yyyy-MM-dd HH:mm:ss");
                });
                byte[] data = Encoding.UTF8.GetBytes(Json);
                return Encoding.UTF8.GetString(data);
            }
            catch (Exception ex)
            {
                // Only the message survives; the original exception type and stack trace are not
                // kept.
                throw new Exception("JSONHelper.ObjectToJSON(): " + ex.Message);
            }
        }

        /// <summary>
        /// 将Json转换为对象
        /// </summary>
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
    }
}
