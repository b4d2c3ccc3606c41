using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace SymeTec.Common
{
    /// <summary>
    /// String and file helpers. DelLastChar and DelLastComma are also called as extension methods.
    /// </summary>
    public static class Utils
    {
        private static readonly Random random = new Random();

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
        /// Wraps LIKE wildcard and bracket characters in brackets so they match literally.
        /// </summary>
        public static string EscapeLikeValue(string value)
        {
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                {
                    sb.Append('[').Append(c).Append(']');
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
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

        /// <summary>
        /// Whether the comma-separated list holds str as a whole item: "1,3" holds "3" but not "13".
        /// </summary>
        public static bool FindFrom(string strList, string str)
        {
            return Array.IndexOf(SplitString(strList, ","), str) >= 0;
        }

        /// <summary>
        /// Appends str to the comma-separated list: "" gives "2", "1,3" gives "1,3,2".
        /// </summary>
        public static string AddFrom(string strList, string str)
        {
            return string.IsNullOrEmpty(strList) ? str : strList + "," + str;
        }

        /// <summary>
        /// Removes every item equal to str from the comma-separated list: "1,2,3" less "2" gives "1,3".
        /// </summary>
        public static string DelFrom(string strList, string str)
        {
            List<string> parts = new List<string>(SplitString(strList, ","));
            parts.RemoveAll(p => p == str);
            return string.Join(",", parts);
        }

        /// <summary>
        /// Whether the expected and the actual value are the same text. The comparison is exact
        /// (letter case, spaces and line ends count), and two empty strings are equal; callers
        /// lower-case or trim both sides first where they want that.
        /// </summary>
        public static bool ComStr(string str1, string str2)
        {
            return string.Equals(str1, str2, StringComparison.Ordinal);
        }

        /// <summary>
        /// Rounds half away from zero: 7.5 gives 8, 2.45 to 1 place gives 2.5.
        /// </summary>
        public static double Round(double d, int decimals)
        {
            return (double)Math.Round((decimal)d, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Every occurrence of oldStr in str replaced by newStr.
        /// </summary>
        public static string ReplaceStr(string str, string oldStr, string newStr)
        {
            return str.Replace(oldStr, newStr);
        }

        /// <summary>
        /// Turns the no-break spaces (U+00A0, UTF-8 C2 A0) that pasted text carries into plain spaces.
        /// </summary>
        public static string ChangeUTF8Space(string str)
        {
            return str.Replace('\u00A0', ' ');
        }

        /// <summary>
        /// HTML text as plain text: line breaks (&lt;br&gt;, &lt;/p&gt;) become "\r\n", other tags go and
        /// entities are decoded (&amp;nbsp; to a space).
        /// </summary>
        public static string ToTxt(string str)
        {
            str = Regex.Replace(str, @"<br\s*/?>|</p>", "\r\n", RegexOptions.IgnoreCase);
            str = Regex.Replace(str, @"<[^>]*>", string.Empty);
            return ChangeUTF8Space(HttpUtility.HtmlDecode(str));
        }

        /// <summary>
        /// Question text for a plain text box: as ToTxt, and the LaTeX formula delimiters \( \) \[ \]
        /// and $$ are dropped so the formula shows as written.
        /// </summary>
        public static string ShowLatex(string str)
        {
            return Regex.Replace(ToTxt(str), @"\\[\(\)\[\]]|\$\$", string.Empty);
        }

        /// <summary>
        /// Digits from the current time, length long: 17 gives yyyyMMddHHmmssfff; a longer length is
        /// filled up with random digits, a shorter one cuts the time.
        /// </summary>
        public static string GetDateNumber(int length)
        {
            StringBuilder sb = new StringBuilder(DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            while (sb.Length < length)
            {
                sb.Append(random.Next(10));
            }
            return sb.ToString(0, length);
        }

        /// <summary>
        /// A random code of digits and capital letters, codeCount long.
        /// </summary>
        public static string GetCheckCode(int codeCount)
        {
            const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < codeCount; i++)
            {
                sb.Append(chars[random.Next(chars.Length)]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A name for a new file from the current time, yyyyMMddHHmmssffff.
        /// </summary>
        public static string GetRamCode()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmssffff");
        }

        /// <summary>
        /// Extension without the dot: "a/b.png" gives "png"; empty when there is none.
        /// </summary>
        public static string GetFileExt(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return string.Empty;
            }
            return Path.GetExtension(filePath).Trim('.');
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
