using System.Collections.Generic;
using System.IO;
using System.Windows;
using XWin10.Common;

namespace XEdge
{
    /// <summary>
    /// App.xaml 的交互逻辑：XEdge.exe &lt;题目目录&gt;\samp1.x
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The first argument is the settings file (samp1.x) that every Save rewrites and MineVo's
        /// scorer reads back. Its saved values are loaded before MainWindow opens.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            argInfo.fullFileName = e.Args.Length > 0 ? e.Args[0] : "samp1.x";
            if (File.Exists(argInfo.fullFileName))
            {
                GlobalConfig.listConfig = JsonHelper.JSONToObject<List<Config>>(File.ReadAllText(argInfo.fullFileName));
            }
            if (GlobalConfig.listConfig == null)
            {
                GlobalConfig.listConfig = new List<Config>();
            }
        }
    }
}
