using System;
using System.IO;

namespace MineVo.Common
{
    /// <summary>Settings shared by the whole program.</summary>
    public static class AppConfigModel
    {
        public static Logging AppLog;
    }

    /// <summary>Appends time-stamped lines to a log file in the program folder.</summary>
    public class Logging
    {
        private readonly string path;
        private readonly object sync = new object();

        public Logging(string fileName)
        {
            path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        public void Log(string message)
        {
            try
            {
                lock (sync)
                {
                    File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
