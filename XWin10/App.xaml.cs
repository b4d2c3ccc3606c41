/*
 * Forwards the command-line arguments to GlobalConfig.Load in the Startup event, which is the same
 * call XEdge makes.
 */
using System.Windows;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// App.xaml 的交互逻辑：XWin10.exe &lt;题目目录&gt;\samp1.x
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            GlobalConfig.Load(e.Args);
        }
    }
}
