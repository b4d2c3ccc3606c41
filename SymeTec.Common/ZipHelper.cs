using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;

namespace SymeTec.Common
{
    /// <summary>
    /// Password-protected zip packages (SharpZipLib).
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// Names of the entries whose file name matches the wildcard pattern ("*.t").
        /// </summary>
        public static List<string> Find(string zipFile, string pattern, string password)
        {
            List<string> list = new List<string>();
            Regex regex = new Regex("^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
            using (ZipFile zip = new ZipFile(zipFile))
            {
                zip.Password = password;
                foreach (ZipEntry entry in zip)
                {
                    if (entry.IsFile && regex.IsMatch(Path.GetFileName(entry.Name)))
                    {
                        list.Add(entry.Name);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Extracts the whole package into targetDir, replacing files of the same name; false when
        /// it cannot be read (e.g. a wrong password).
        /// </summary>
        public static bool UnZip(string zipFile, string targetDir, string password)
        {
            try
            {
                FastZip fastZip = new FastZip();
                fastZip.Password = password;
                fastZip.ExtractZip(zipFile, targetDir, null);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Packs everything under sourceDir (paths relative to it) into zipFile.
        /// </summary>
        public static void CreateZipFile(string sourceDir, string zipFile, string password)
        {
            FastZip fastZip = new FastZip();
            fastZip.Password = password;
            fastZip.CreateZip(zipFile, sourceDir, true, null);
        }
    }
}
