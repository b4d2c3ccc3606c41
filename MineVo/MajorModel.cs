/*
 * Holds a major's id, title and call index, with plain get/set properties over private fields.
 */
namespace MineVo
{
    internal class MajorModel
    {
        private int _majorid;
        /// <summary>
        /// Both strings start as empty strings, so reading them before assignment returns "" rather
        /// than null.
        /// </summary>
        private string _majortitle = string.Empty;
        private string _majorcallindex = string.Empty;

        public int majorid
        {
            get { return _majorid; }
            set { _majorid = value; }
        }

        public string majortitle
        {
            get { return _majortitle; }
            set { _majortitle = value; }
        }

        public string majorcallindex
        {
            get { return _majorcallindex; }
            set { _majorcallindex = value; }
        }
    }
}
