/*
 * Starts the updater by showing a splash image, then chooses LAN or online mode from the
 * command-line arguments. It checks the chosen host with Base.CheckUrlVisit and fills the static
 * UpdaterInfo mode and URLs. If the check fails, it shows a message and shuts down without setting
 * any URL.
 */
using System;
using System.Linq;
using System.Windows;


namespace MineVo.Updater
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            var splash = new SplashScreen("Resources/Images/Start.jpg");
            // Show(false) turns off automatic closing, and Close with a two-second span fades the
            // image out over two seconds.
            splash.Show(false);
            splash.Close(new TimeSpan(0, 0, 2));

            base.OnStartup(e);
            string[] args = e.Args;
            // LAN mode needs the LanUser flag plus one more argument, and args[1] is used as the
            // host wherever LanUser appears. So the arguments LanUser server01 build all four URLs
            // on server01.
            if (args.Contains("LanUser") && args.Length >= 2)
            {
                if (Base.CheckUrlVisit(args[1].ToString()) == false)
                {
                    System.Windows.MessageBox.Show("网络连接失败:请检查网络" + args[1].ToString(), "提示");
                    // Returning right after Shutdown leaves the URLs unset and skips the rest of
                    // startup.
                    Shutdown();
                    return;
                }
                UpdaterInfo.userType = "LanUser";

                UpdaterInfo.infoUrl = "http://" + args[1].ToString() + "/Updates/updater.json";
                UpdaterInfo.dataUrl = "http://" + args[1].ToString() + "/Updates/";
                UpdaterInfo.incrementinfoUrl = "http://" + args[1].ToString() + "/updates/incrementupgrade/incrementupgrade.json";
                UpdaterInfo.incrementinfoDataUrl = "http://" + args[1].ToString() + "/updates/incrementupgrade/";

            }
            else
            {
                if (Base.CheckUrlVisit("www.updates.example") == false)
                {
                    System.Windows.MessageBox.Show("网络连接失败：请检查网络www.updates.example", "提示");
                    Shutdown();
                    return;
                }
                UpdaterInfo.userType = "OnlineUser";
                UpdaterInfo.infoUrl = "http://www.updates.example/tools/app_ajax.ashx?action=upgrade";
                UpdaterInfo.dataUrl = "http://www.updates.example/updates/";
                UpdaterInfo.incrementinfoUrl = "http://www.updates.example/tools/app_ajax.ashx?action=incrementupgrade";
                UpdaterInfo.incrementinfoDataUrl = "http://www.updates.example/updates/incrementupgrade/";
            }
        }
    }
}
