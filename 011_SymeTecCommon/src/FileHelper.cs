using System.IO;

namespace SymeTec.Common
{
    public static class FileHelper
    {
        /// <summary>
        /// Whether the folder exists.
        /// </summary>
        public static bool Exists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// Creates root + path (and any missing parent folders).
        /// </summary>
        public static DirectoryInfo CreateDirectory(string root, string path)
        {
            return Directory.CreateDirectory(root + path);
        }
    }
}
