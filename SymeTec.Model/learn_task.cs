/*
 * Holds one task record as plain get/set properties: its number, major and category ids with the
 * category title, class list, title, test-number list, end time, answer-view settings, owner id,
 * visibility, order and timestamps. No member validates or derives anything, so end_time, for
 * example, is not compared with add_time.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A task handed to classes: its kind (category), the tests in it (no_list of test_no) and who may see answers.
    /// </summary>
    [Serializable]
    public class learn_task
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _task_no;
        public string task_no
        {
            get { return _task_no; }
            set { _task_no = value; }
        }

        private int _major_id;
        public int major_id
        {
            get { return _major_id; }
            set { _major_id = value; }
        }

        private int _category_id;
        public int category_id
        {
            get { return _category_id; }
            set { _category_id = value; }
        }

        /// <summary>
        /// Stored beside category_id with nothing keeping the two consistent.
        /// </summary>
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

        private string _title;
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// A single string that this class does not split into test numbers or check against any
        /// test.
        /// </summary>
        private string _no_list;
        public string no_list
        {
            get { return _no_list; }
            set { _no_list = value; }
        }

        /// <summary>
        /// A DateTime struct. If never set, it reads DateTime.MinValue, which compares earlier than
        /// any real time.
        /// </summary>
        private DateTime _end_time;
        public DateTime end_time
        {
            get { return _end_time; }
            set { _end_time = value; }
        }

        /// <summary>
        /// An int flag with no range check. It and allow_class_list below are separate values, and
        /// this class does not check one against the other or against class_list.
        /// </summary>
        private int _allow_view_answer;
        public int allow_view_answer
        {
            get { return _allow_view_answer; }
            set { _allow_view_answer = value; }
        }

        private string _allow_class_list;
        public string allow_class_list
        {
            get { return _allow_class_list; }
            set { _allow_class_list = value; }
        }

        /// <summary>
        /// Defaults to 0 for a new instance; nothing here rejects 0 or a negative id.
        /// </summary>
        private int _user_id;
        public int user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        private int _is_show;
        public int is_show
        {
            get { return _is_show; }
            set { _is_show = value; }
        }

        private int _sort_id;
        public int sort_id
        {
            get { return _sort_id; }
            set { _sort_id = value; }
        }

        /// <summary>
        /// add_time and update_time read DateTime.MinValue until assigned.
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
