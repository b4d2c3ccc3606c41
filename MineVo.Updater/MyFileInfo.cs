namespace MineVo.Updater
{
    /// <summary>
    /// 文件信息比较
    /// </summary>
    public class MyFileInfo
    {
        /// <summary>
        /// Pairs one file's local (1) and remote (2) details; versions and times are plain strings,
        /// so nothing here parses or orders them.
        /// </summary>
        public string fullname { get; set; }

        public string filename { get; set; }
        /// <summary>
        /// 本地文件版本
        /// </summary>
        public string version1 { get; set; }
        /// <summary>
        /// 远程文件版本
        /// </summary>
        public string version2 { get; set; }
        /// <summary>
        /// 本地文件修改时间
        /// </summary>
        public string updatetime1 { get; set; }
        /// <summary>
        /// 远程文件修改时间
        /// </summary>
        public string updatetime2 { get; set; }
        /// <summary>
        /// 新增文件
        /// </summary>
        public string status { get; set; }

    }
}
