/*
 * Holds one attachment's ids, name, path, size, extension, download count and point as unchecked
 * get/set pairs. parent_id is a plain int with no link checked here, and nothing here reads the
 * file to fill size or extension.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// One attached file.
    /// </summary>
    [Serializable]
    public class sys_attach
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _parent_id;
        public int parent_id
        {
            get { return _parent_id; }
            set { _parent_id = value; }
        }

        private string _file_name;
        public string file_name
        {
            get { return _file_name; }
            set { _file_name = value; }
        }

        private string _file_path;
        public string file_path
        {
            get { return _file_path; }
            set { _file_path = value; }
        }

        /// <summary>
        /// An int, so sizes above int.MaxValue (2,147,483,647) cannot be held; the unit is not
        /// fixed by this class.
        /// </summary>
        private int _file_size;
        public int file_size
        {
            get { return _file_size; }
            set { _file_size = value; }
        }

        private string _file_ext;
        public string file_ext
        {
            get { return _file_ext; }
            set { _file_ext = value; }
        }

        /// <summary>
        /// The class never changes this count on its own.
        /// </summary>
        private int _down_num;
        public int down_num
        {
            get { return _down_num; }
            set { _down_num = value; }
        }

        private int _point;
        public int point
        {
            get { return _point; }
            set { _point = value; }
        }
    }
}
