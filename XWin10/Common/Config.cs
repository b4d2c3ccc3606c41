namespace XWin10.Common
{
    /// <summary>
    /// 一个控件的配置（samp1.x 中的一项）：Name 为控件名，Tag 为 "分类>标题>控件标记"，Text 为值
    /// </summary>
    public class Config
    {
        public string Name { get; set; }
        public string Tag { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// 键值对（DataGrid / ItemsControl 的一行）
    /// </summary>
    public class KV
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// 启动参数
    /// </summary>
    public static class argInfo
    {
        /// <summary>
        /// 配置文件（samp1.x）的完整路径
        /// </summary>
        public static string fullFileName { get; set; }
    }
}
