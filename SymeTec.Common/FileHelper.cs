using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using SymeTec.BLL.Win10;
using SymeTec.Model;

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
        /// Whether the file exists.
        /// </summary>
        public static bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        /// <summary>
        /// Creates root + path (and any missing parent folders).
        /// </summary>
        public static DirectoryInfo CreateDirectory(string root, string path)
        {
            return Directory.CreateDirectory(root + path);
        }

        /// <summary>
        /// Creates the folder (and any missing parent folders); a relative path is taken from the
        /// current folder.
        /// </summary>
        public static DirectoryInfo CreateDirectory(string path)
        {
            return Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Deletes the folder with everything in it, if it exists.
        /// </summary>
        public static void DelDir(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        /// <summary>
        /// Deletes the folder with everything in it, if it exists.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            DelDir(path);
        }

        /// <summary>
        /// File version of the program file, e.g. "1.0.0.27".
        /// </summary>
        public static string GetVersion(string path)
        {
            return FileVersionInfo.GetVersionInfo(path).FileVersion;
        }

        /// <summary>
        /// The name after the last '\' or '/': "/upload/a/1.png" gives "1.png".
        /// </summary>
        public static string GetFileName(string filePath)
        {
            string temp = filePath.Replace(@"\", @"/");
            return temp.Substring(temp.LastIndexOf("/") + 1);
        }

        /// <summary>
        /// The whole text of a UTF-8 file.
        /// </summary>
        public static string GetTxtFile(string filePath)
        {
            return File.ReadAllText(filePath, Encoding.UTF8);
        }

        /// <summary>
        /// Downloads url into the file filePath, replacing it.
        /// </summary>
        public static void DownFile(string url, string filePath)
        {
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(url, filePath);
            }
        }

        /// <summary>
        /// The settings file (samp1.x) the simulators write: a JSON array of {Name, Tag, Text}, one
        /// per control. Each becomes B = Name (the control, matched against the scoring point's
        /// property), C = Text (its value) and A = Tag ("page>title>label", shown as the remark).
        /// </summary>
        public static List<Win10Config> GetXFile(string filePath)
        {
            List<Win10Config> list = new List<Win10Config>();
            foreach (ConfigItem item in JsonHelper.JSONToObject<List<ConfigItem>>(File.ReadAllText(filePath, Encoding.UTF8)))
            {
                list.Add(new Win10Config { A = item.Tag, B = item.Name, C = item.Text });
            }
            return list;
        }

        /// <summary>
        /// A C source file (saved in the system code page, as Dev-C++ and Visual C++ save it) cut
        /// into chunks; see GetCodeFile.
        /// </summary>
        public static List<CodeHelper> GetCFile(string filePath)
        {
            return GetCodeFile(File.ReadAllLines(filePath, Encoding.Default));
        }

        /// <summary>
        /// A UTF-8 Python source file cut into chunks; see GetCodeFile.
        /// </summary>
        public static List<CodeHelper> GetPythonFile(string filePath)
        {
            return GetCodeFile(File.ReadAllLines(filePath, Encoding.UTF8));
        }

        /// <summary>
        /// Cuts exam source code into chunks at its marker comments, e.g. "/*****SPACE*****/" or
        /// "#*****FOUND*****". The line after a SPACE (blank to fill) or FOUND (line to correct)
        /// marker is one chunk with flag 2, and so are the lines between a Program and an End
        /// marker (code to write). All other lines, markers included, make flag 1 chunks. Lines of
        /// a chunk are joined with "\r\n".
        /// </summary>
        private static List<CodeHelper> GetCodeFile(string[] lines)
        {
            List<CodeHelper> list = new List<CodeHelper>();
            List<string> chunk = new List<string>();
            int flag = 1;
            bool blankLine = false;
            foreach (string line in lines)
            {
                string mark = line.Trim().Trim('/', '*', '#', ' ').ToUpper();
                if (blankLine)
                {
                    list.Add(new CodeHelper { code = line, flag = 2 });
                    blankLine = false;
                }
                else if (flag == 2 && mark == "END")
                {
                    list.Add(new CodeHelper { code = string.Join("\r\n", chunk), flag = 2 });
                    chunk.Clear();
                    chunk.Add(line);
                    flag = 1;
                }
                else if (flag == 1 && (mark == "SPACE" || mark == "FOUND" || mark == "PROGRAM"))
                {
                    chunk.Add(line);
                    list.Add(new CodeHelper { code = string.Join("\r\n", chunk), flag = 1 });
                    chunk.Clear();
                    blankLine = mark != "PROGRAM";
                    flag = mark == "PROGRAM" ? 2 : 1;
                }
                else
                {
                    chunk.Add(line);
                }
            }
            if (chunk.Count > 0)
            {
                list.Add(new CodeHelper { code = string.Join("\r\n", chunk), flag = flag });
            }
            return list;
        }
    }
}
