/*
 * Holds a short form of a paper: id, number, title, category, display setting and timestamps. Its
 * member names and types match those in learn_test_full, but it has no question lists, scores,
 * timing or access data. Members are unchecked get/set pairs, and nothing here converts to or from
 * learn_test_full.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A paper as the online paper list holds it.
    /// </summary>
    [Serializable]
    public class learn_test_mini
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _test_no;
        public string test_no
        {
            get { return _test_no; }
            set { _test_no = value; }
        }

        private string _title;
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        private int _category_id;
        public int category_id
        {
            get { return _category_id; }
            set { _category_id = value; }
        }

        private string _category_title;
        public string category_title
        {
            get { return _category_title; }
            set { _category_title = value; }
        }

        private string _class_list;
        public string class_list
        {
            get { return _class_list; }
            set { _class_list = value; }
        }

        /// <summary>
        /// An int like learn_test_full.is_show, not a bool.
        /// </summary>
        private int _is_show;
        public int is_show
        {
            get { return _is_show; }
            set { _is_show = value; }
        }

        /// <summary>
        /// add_time and update_time stay DateTime.MinValue until assigned; the class sets neither.
        /// </summary>
        private DateTime _add_time;
        public DateTime add_time
        {
            get { return _add_time; }
            set { _add_time = value; }
        }

        private DateTime _update_time;
        public DateTime update_time
        {
            get { return _update_time; }
            set { _update_time = value; }
        }
    }
}
