/*
 * Drives the updater's list-and-download cycle against a local HTTP server. MakeAppFolder fills a
 * temp folder with copies of the test assembly named as program files, plus two unversioned files.
 * ServeUpdates publishes a file list, two downloads and an increment-package description, and
 * points the static UpdaterInfo URLs at them. Base.GetUpdateList compares each listed entry with
 * the local folder and gives each row a status text. Base.UpdateFile then fetches a row's file or
 * unpacks the increment package into the folder, and each test deletes its folder in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using MineVo.Updater;
using Xunit;

namespace MineVo.Tests
{
    public class UpdaterTests
    {
        // The test assembly stands in for a local program file with a known file version.
        private static readonly string OwnDll = typeof(UpdaterTests).Assembly.Location;
        /// <summary>
        /// Own is the version every copied program file carries, so the list entries are written
        /// relative to it.
        /// </summary>
        private static readonly Version Own = typeof(UpdaterTests).Assembly.GetName().Version;
        private static string Newer => new Version(Own.Major, Own.Minor, Own.Build, Own.Revision + 1).ToString();

        /// <summary>
        /// The three program files share Own's version. data.json and notes.txt carry no file
        /// version, and their write time is the current time, which is what the time-based
        /// comparison sees.
        /// </summary>
        private static string MakeAppFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(OwnDll, Path.Combine(dir, "MineVo.exe"));
            File.Copy(OwnDll, Path.Combine(dir, "MineVo.BLL.dll"));
            File.Copy(OwnDll, Path.Combine(dir, "MineVo.DAL.dll"));
            File.WriteAllText(Path.Combine(dir, "data.json"), "{}");
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "old");
            return dir;
        }

        private static LocalHttpServer ServeUpdates(string incrementJson)
        {
            var server = new LocalHttpServer();
            // The six entries cover each case: a higher version, the same version, a version lower
            // than the local file, a file missing locally inside a subfolder, and two unversioned
            // files, one with an update time in the past and one far in the future.
            server.Add("/Updates/updater.json", "[" +
                "{\"filename\":\"MineVo.exe\",\"version2\":\"" + Newer + "\"}," +
                "{\"filename\":\"MineVo.BLL.dll\",\"version2\":\"" + Own + "\"}," +
                "{\"filename\":\"MineVo.DAL.dll\",\"version2\":\"0.9.0.0\"}," +
                "{\"filename\":\"Simulator/XWin10.exe\",\"version2\":\"1.0.0.0\"}," +
                "{\"filename\":\"data.json\",\"updatetime2\":\"2020-01-01 00:00:00\"}," +
                "{\"filename\":\"notes.txt\",\"updatetime2\":\"2099-01-01 00:00:00\"}]");
            // Only the two .exe entries have content to download, so no other row can be fetched.
            server.Add("/Updates/MineVo.exe", "new MineVo.exe");
            server.Add("/Updates/Simulator/XWin10.exe", "new XWin10.exe");
            // The increment description comes from the caller, so each test chooses whether the
            // package is the same version, newer or absent.
            server.Add("/updates/incrementupgrade/incrementupgrade.json", incrementJson);
            // These fields are static. Each test sets them for its own server port and relies on
            // the assembly's disabled parallelization.
            UpdaterInfo.infoUrl = "http://" + server.Host + "/Updates/updater.json";
            UpdaterInfo.dataUrl = "http://" + server.Host + "/Updates/";
            UpdaterInfo.incrementinfoUrl = "http://" + server.Host + "/updates/incrementupgrade/incrementupgrade.json";
            UpdaterInfo.incrementinfoDataUrl = "http://" + server.Host + "/updates/incrementupgrade/";
            return server;
        }

        [Fact]
        public void EachListedFileIsComparedWithTheLocalFile()
        {
            string dir = MakeAppFolder();
            try
            {
                using (ServeUpdates("{\"url\":\"MineVo_up.zip\",\"version\":\"" + Own + "\",\"content\":\"MineVo.exe\"}"))
                {
                    // ToDictionary keys the rows by filename, so a repeated filename in the answer
                    // would throw here.
                    Dictionary<string, MyFileInfo> rows = Base.GetUpdateList(UpdaterInfo.infoUrl, UpdaterInfo.incrementinfoUrl, dir)
                        .ToDictionary(f => f.filename);

                    Assert.Equal("有新版本", rows["MineVo.exe"].status);
                    // For an existing file, version1 holds the local file's version and fullname
                    // holds the local path.
                    Assert.Equal(Own.ToString(), rows["MineVo.exe"].version1);
                    Assert.Equal(Path.Combine(dir, "MineVo.exe"), rows["MineVo.exe"].fullname);
                    Assert.Equal("已是最新", rows["MineVo.BLL.dll"].status);
                    // A listed version lower than the local one also counts as up to date.
                    Assert.Equal("已是最新", rows["MineVo.DAL.dll"].status);   // the local file is newer
                    // Simulator/XWin10.exe has no local copy, so it gets the new-file status.
                    Assert.Equal("新增文件", rows["Simulator/XWin10.exe"].status);
                    // files without a version are compared by time
                    Assert.Equal("已是最新", rows["data.json"].status);
                    Assert.Equal("有新版本", rows["notes.txt"].status);
                    // the increment package brings the version the local MineVo.exe already has
                    Assert.Equal("已是最新", rows["MineVo_up.zip"].status);
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void ChangedAndNewFilesAreDownloadedIntoTheAppFolder()
        {
            string dir = MakeAppFolder();
            try
            {
                using (ServeUpdates(""))
                {
                    List<MyFileInfo> list = Base.GetUpdateList(UpdaterInfo.infoUrl, UpdaterInfo.incrementinfoUrl, dir);
                    // Contains("exe") picks MineVo.exe and Simulator/XWin10.exe, the only entries
                    // the server can deliver.
                    foreach (MyFileInfo info in list.Where(f => f.filename.Contains("exe")))
                        Base.UpdateFile(info, UpdaterInfo.dataUrl, UpdaterInfo.incrementinfoDataUrl, dir);

                    Assert.Equal("new MineVo.exe", File.ReadAllText(Path.Combine(dir, "MineVo.exe")));
                    // The slash in the listed name leads UpdateFile to create the Simulator
                    // subfolder.
                    Assert.Equal("new XWin10.exe", File.ReadAllText(Path.Combine(dir, "Simulator", "XWin10.exe")));
                    // After a download, each fetched row's status is switched to the updated text.
                    Assert.All(list.Where(f => f.filename.Contains("exe")), f => Assert.Equal("已更新", f.status));
                    // Six rows means the list entries only, because an empty increment answer adds
                    // none.
                    Assert.Equal(6, list.Count);   // an empty increment answer adds no row
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void NewerIncrementPackageIsUnzippedIntoTheAppFolder()
        {
            string dir = MakeAppFolder();
            try
            {
                using (LocalHttpServer server = ServeUpdates("{\"url\":\"MineVo_up.zip\",\"version\":\"" + Newer + "\",\"content\":\"MineVo.exe\"}"))
                {
                    // The package is built in memory with one entry, whose content is expected to
                    // overwrite MineVo.BLL.dll.
                    var zip = new MemoryStream();
                    // IsStreamOwner is false, so disposing the writer finishes the archive without
                    // closing the MemoryStream that ToArray reads next.
                    using (var zs = new ZipOutputStream(zip) { IsStreamOwner = false })
                    {
                        zs.PutNextEntry(new ZipEntry("MineVo.BLL.dll"));
                        byte[] data = Encoding.UTF8.GetBytes("from the package");
                        zs.Write(data, 0, data.Length);
                    }
                    server.Add("/updates/incrementupgrade/MineVo_up.zip", zip.ToArray());

                    // With a package version above Own, the last row gets the increment status.
                    MyFileInfo row = Base.GetUpdateList(UpdaterInfo.infoUrl, UpdaterInfo.incrementinfoUrl, dir).Last();
                    Assert.Equal("增量更新", row.status);
                    // UpdateFile fetches the zip from the increment data URL and extracts it over
                    // the app folder, as the changed DLL text shows.
                    Base.UpdateFile(row, UpdaterInfo.dataUrl, UpdaterInfo.incrementinfoDataUrl, dir);

                    Assert.Equal("from the package", File.ReadAllText(Path.Combine(dir, "MineVo.BLL.dll")));
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void ServerAddressIsCheckedBeforeTheUpdate()
        {
            // The server answers on its root path, so CheckUrlVisit returns true for the
            // host-and-port string.
            using (var server = new LocalHttpServer())
            {
                server.Add("/", "ok");
                Assert.True(Base.CheckUrlVisit(server.Host));
            }

            // Binding to port 0 gets a free port from the system. Stopping the listener leaves
            // that port closed, so the check below reaches a port nothing serves.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Assert.False(Base.CheckUrlVisit("127.0.0.1:" + port));
        }
    }
}
