/*
 * Serializable data holder for one upgrade record, with url, version and content strings, each
 * stored in a private backing field.
 */
using System;

namespace MineVo.Updater
{
    /// <summary>
    /// 学院版本控制表使用到的字段
    /// </summary>
    [Serializable]
    public class app_upgrade
    {
        /// <summary>
        /// _url starts null while _version and _content start empty, so an unset url reads back as
        /// null.
        /// </summary>
        private string _url;
        private string _version = string.Empty;
        private string _content = string.Empty;

        public app_upgrade()
        { }
        /// <summary>
        /// url
        /// </summary>
        public string url
        {
            set { _url = value; }
            get { return _url; }
        }
        /// <summary>
        /// 增量更新版本号
        /// </summary>
        public string version
        {
            set { _version = value; }
            get { return _version; }
        }
        /// <summary>
        /// 增量更新的包以及可执行app路径
        /// </summary>
        public string content
        {
            set { _content = value; }
            get { return _content; }
        }

    }
}
