using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace SymeTec.Common
{
    /// <summary>
    /// The practice software. A code is the program's file name without ".exe" (EXCEL, WINWORD,
    /// POWERPNT, MSACCESS, PHOTOSHOP, PYTHON, DEVCPP, MSDEV, VCExpress, MYSQL, NAVICAT...), which is
    /// also its process name.
    /// </summary>
    public static class SoftwareOperator
    {
        private const string AppPaths = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\";

        /// <summary>
        /// The WPS install folder saved in the settings (txtWPSPath); empty for none.
        /// </summary>
        public static string WpsPath = "";

        /// <summary>
        /// Ends every running process of that name (e.g. "EXCEL", "navicat").
        /// </summary>
        public static void KillProcess(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                process.Kill();
            }
        }

        /// <summary>
        /// Full path of the installed program, read from the Windows "App Paths" registry entry of
        /// code + ".exe" (current user first, then the machine). Two codes differ: WPS gives the
        /// WPS install folder (the one holding office6\), the saved WpsPath where there is one,
        /// MINEVOMYSQLDATA the my.ini beside MySQL's bin folder. path is null and the result false
        /// when the program is not registered.
        /// </summary>
        public static bool TryGetSoftwarePath(string code, out string path)
        {
            if (code == "WPS" && WpsPath != "")
            {
                path = WpsPath.TrimEnd('\\');
            }
            else if (code == "WPS")
            {
                path = GetAppPath("wps.exe");
                if (path != null)
                {
                    path = Path.GetDirectoryName(Path.GetDirectoryName(path));
                }
            }
            else if (code == "MINEVOMYSQLDATA")
            {
                path = GetAppPath("mysql.exe");
                if (path != null)
                {
                    path = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(path)), "my.ini");
                }
            }
            else
            {
                path = GetAppPath(code + ".exe");
            }
            return path != null;
        }

        private static string GetAppPath(string exeName)
        {
            foreach (RegistryKey hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey key = hive.OpenSubKey(AppPaths + exeName))
                {
                    string value = key == null ? null : key.GetValue("") as string;
                    if (!string.IsNullOrEmpty(value))
                    {
                        return value.Trim('"');
                    }
                }
            }
            return null;
        }
    }
}
