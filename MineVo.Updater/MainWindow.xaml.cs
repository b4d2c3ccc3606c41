/*
 * Lists the files an update would change and replaces them. Loaded fetches the list on a worker
 * thread, shows it and enables the update button only when some file is not "已是最新". The click
 * handler reads the fileList that Loaded stored, ends MineVo and downloads the outdated files one
 * at a time, refreshing the list after each. When all downloads succeed, it starts MineVo.exe
 * again and closes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace MineVo.Updater
{
    /// <summary>
    /// 升级窗口：列出需要更新的文件，下载后重新启动MineVo
    /// </summary>
    public partial class MainWindow : Window
    {
        //程序目录(升级程序与MineVo.exe在同一目录)
        private readonly string appPath = AppDomain.CurrentDomain.BaseDirectory;
        private List<MyFileInfo> fileList;

        public MainWindow()
        {
            InitializeComponent();
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The await resumes on the UI thread, so the controls can be set after it.
                fileList = await Task.Run(() => Base.GetUpdateList(UpdaterInfo.infoUrl, UpdaterInfo.incrementinfoUrl, appPath));
            }
            catch (Exception ex)
            {
                tbMessage.Text = "检查更新失败：" + ex.Message;
                // After a failed check, fileList stays null and the button is not enabled here.
                return;
            }
            lvFiles.ItemsSource = fileList;
            int count = fileList.Count(f => f.status != "已是最新");
            tbMessage.Text = count == 0 ? "已是最新版本" : "有" + count + "个文件需要更新";
            btnUpdate.IsEnabled = count > 0;
        }

        private async void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // MineVo is ended before any of its files is replaced.
            Base.KillProcess("MineVo");
            btnUpdate.IsEnabled = false;
            try
            {
                // ToList fixes the set of files before the loop, so status changes made by the
                // downloads do not change which files are visited.
                foreach (MyFileInfo info in fileList.Where(f => f.status != "已是最新").ToList())
                {
                    tbMessage.Text = "正在下载 " + info.filename;
                    await Task.Run(() => Base.UpdateFile(info, UpdaterInfo.dataUrl, UpdaterInfo.incrementinfoDataUrl, appPath));
                    lvFiles.Items.Refresh();
                }
            }
            catch (Exception ex)
            {
                // The first failing file stops the loop. Files already downloaded stay replaced,
                // and MineVo is not restarted.
                tbMessage.Text = "升级失败：" + ex.Message;
                lvFiles.Items.Refresh();
                return;
            }
            tbMessage.Text = "升级完成";
            //校园版用户(LanUser)以 client 参数重新启动校园版
            Process.Start(Path.Combine(appPath, "MineVo.exe"), UpdaterInfo.userType == "LanUser" ? "client" : "");
            Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
