/*
 * Holds one major's row as plain get/set properties over private fields, with no checks. Any
 * value, including a null string, passes through unchanged.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A major (subject area); is_default marks the one chosen by default.
    /// </summary>
    [Serializable]
    public class learn_major
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _category_id;
        public int category_id
        {
            get { return _category_id; }
            set { _category_id = value; }
        }

        private string _title;
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        private string _sub_title;
        public string sub_title
        {
            get { return _sub_title; }
            set { _sub_title = value; }
        }

        private string _call_index;
        public string call_index
        {
            get { return _call_index; }
            set { _call_index = value; }
        }

        /// <summary>
        /// Kept as one raw string; this class neither splits nor validates it.
        /// </summary>
        private string _package_list;
        public string package_list
        {
            get { return _package_list; }
            set { _package_list = value; }
        }

        /// <summary>
        /// An int rather than a bool, so nothing here limits it to 0 or 1. A new instance holds 0.
        /// </summary>
        private int _is_default;
        public int is_default
        {
            get { return _is_default; }
            set { _is_default = value; }
        }
    }
}
