using System.Collections.Generic;
using MineVo.Updater;
using Xunit;

namespace MineVo.Tests
{
    public class UpdaterTests
    {
        [Fact]
        public void UpdateListIsReadFromTheServerThatInfoUrlNames()
        {
            using (var server = new LocalHttpServer())
            {
                server.Add("/Updates/updater.json",
                    "[{\"filename\":\"MineVo.exe\",\"version2\":\"2.0.0.1\",\"updatetime2\":\"2026-12-01 10:00:00\"}," +
                    "{\"filename\":\"MineVo.BLL.dll\",\"version2\":\"2.0.0.0\"}]");
                UpdaterInfo.infoUrl = "http://" + server.Host + "/Updates/updater.json";

                Assert.True(Base.CheckUrlVisit(server.Host + "/Updates/updater.json"));
                List<MyFileInfo> list = Base.JSONToObject<List<MyFileInfo>>(Base.HttpGet(UpdaterInfo.infoUrl, ""));

                Assert.Equal(2, list.Count);
                Assert.Equal("MineVo.exe", list[0].filename);
                Assert.Equal("2.0.0.1", list[0].version2);
                Assert.Equal("2026-12-01 10:00:00", list[0].updatetime2);
            }
        }
    }
}
