using System;
using System.IO;

namespace SymeTec.Common
{
    /// <summary>
    /// String and file helpers. DelLastChar and DelLastComma are also called as extension methods.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Splits on the whole separator string; empty parts are kept, so "1,,2" gives three parts.
        /// </summary>
        public static string[] SplitString(string strContent, string strSplit)
        {
            if (string.IsNullOrEmpty(strContent))
            {
                return new string[0];
            }
            return strContent.Split(new string[] { strSplit }, StringSplitOptions.None);
        }

        /// <summary>
        /// Removes one trailing strChar, if the string ends with it: "1,2," gives "1,2".
        /// </summary>
        public static string DelLastChar(this string str, string strChar)
        {
            if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(strChar) || !str.EndsWith(strChar, StringComparison.Ordinal))
            {
                return str;
            }
            return str.Substring(0, str.Length - strChar.Length);
        }

        /// <summary>
        /// Removes one trailing comma: "1,2," gives "1,2"; ",1,2," gives ",1,2".
        /// </summary>
        public static string DelLastComma(this string str)
        {
            return DelLastChar(str, ",");
        }

        /// <summary>
        /// Removes one leading and one trailing comma: ",1,2," gives "1,2".
        /// </summary>
        public static string DelFLComma(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            if (str.StartsWith(","))
            {
                str = str.Substring(1);
            }
            return DelLastComma(str);
        }

        /// <summary>
        /// Sorts the parts of a separated list, so "B!A" and "A!B" both give "A!B".
        /// </summary>
        public static string ReSort(string str, string strSplit)
        {
            string[] parts = SplitString(str, strSplit);
            Array.Sort(parts, StringComparer.Ordinal);
            return string.Join(strSplit, parts);
        }

        public static bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        public static void DeleteFile(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }
    }
}
