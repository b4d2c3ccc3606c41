/*
 * Holds a whole paper: its identity and category, and the question ids of each of the four
 * question types as strings, each with a JSON copy beside it. It also holds the total score, the
 * open window and time limit, display and access settings, and who added it and when. Every member
 * is an unchecked get/set pair over a private field. The object keeps no invariant between the id
 * strings and their JSON, nor between startTime and endTime, and the [Serializable] mark lets
 * instances go through .NET serialization.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A paper with its question id lists and their JSON.
    /// </summary>
    [Serializable]
    public class learn_test_full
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

        private int _major_id;
        public int major_id
        {
            get { return _major_id; }
            set { _major_id = value; }
        }

        /// <summary>
        /// category_id and category_title are stored separately. Setting one does not change the
        /// other, so whoever fills the object keeps them in step.
        /// </summary>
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

        /// <summary>
        /// Same name as sys_category.class_list but stored as a plain string, which this class
        /// never parses.
        /// </summary>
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

        private string _description;
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Question ids of the danxuan type as one string. danxuan_json is not regenerated when
        /// this changes, so both must be set together; the same holds for duoxuan, panduan and
        /// jiexi.
        /// </summary>
        private string _danxuan;
        public string danxuan
        {
            get { return _danxuan; }
            set { _danxuan = value; }
        }

        private string _duoxuan;
        public string duoxuan
        {
            get { return _duoxuan; }
            set { _duoxuan = value; }
        }

        private string _panduan;
        public string panduan
        {
            get { return _panduan; }
            set { _panduan = value; }
        }

        private string _jiexi;
        public string jiexi
        {
            get { return _jiexi; }
            set { _jiexi = value; }
        }

        private string _danxuan_json;
        public string danxuan_json
        {
            get { return _danxuan_json; }
            set { _danxuan_json = value; }
        }

        private string _duoxuan_json;
        public string duoxuan_json
        {
            get { return _duoxuan_json; }
            set { _duoxuan_json = value; }
        }

        private string _panduan_json;
        public string panduan_json
        {
            get { return _panduan_json; }
            set { _panduan_json = value; }
        }

        private string _jiexi_json;
        public string jiexi_json
        {
            get { return _jiexi_json; }
            set { _jiexi_json = value; }
        }

        /// <summary>
        /// Total score as a decimal, whereas the per-type scores in learn_test_config_tx are int. A
        /// value such as 99.5 fits here but not there.
        /// </summary>
        private decimal _standard_score;
        public decimal standard_score
        {
            get { return _standard_score; }
            set { _standard_score = value; }
        }

        /// <summary>
        /// startTime and endTime stay DateTime.MinValue until assigned, and nothing here checks
        /// that startTime comes before endTime.
        /// </summary>
        private DateTime _startTime;
        public DateTime startTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        private DateTime _endTime;
        public DateTime endTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// Plain int with no unit or range check, so zero or negative values are stored as given.
        /// </summary>
        private int _time_limit;
        public int time_limit
        {
            get { return _time_limit; }
            set { _time_limit = value; }
        }

        /// <summary>
        /// is_show, is_repeat and is_survey are ints rather than bools, so any integer is accepted.
        /// </summary>
        private int _is_show;
        public int is_show
        {
            get { return _is_show; }
            set { _is_show = value; }
        }

        private int _is_repeat;
        public int is_repeat
        {
            get { return _is_repeat; }
            set { _is_repeat = value; }
        }

        private int _is_survey;
        public int is_survey
        {
            get { return _is_survey; }
            set { _is_survey = value; }
        }

        private int _copies;
        public int copies
        {
            get { return _copies; }
            set { _copies = value; }
        }

        private string _file_path;
        public string file_path
        {
            get { return _file_path; }
            set { _file_path = value; }
        }

        private int _sort_id;
        public int sort_id
        {
            get { return _sort_id; }
            set { _sort_id = value; }
        }

        private int _point;
        public int point
        {
            get { return _point; }
            set { _point = value; }
        }

        /// <summary>
        /// grouplist and orglist are free strings with no format enforced here.
        /// </summary>
        private string _grouplist;
        public string grouplist
        {
            get { return _grouplist; }
            set { _grouplist = value; }
        }

        private string _orglist;
        public string orglist
        {
            get { return _orglist; }
            set { _orglist = value; }
        }

        /// <summary>
        /// submitter and user_id are separate ints, and nothing links either of them to user_name.
        /// </summary>
        private int _submitter;
        public int submitter
        {
            get { return _submitter; }
            set { _submitter = value; }
        }

        private int _user_id;
        public int user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        private string _user_name;
        public string user_name
        {
            get { return _user_name; }
            set { _user_name = value; }
        }

        /// <summary>
        /// add_time and update_time are not stamped automatically; both stay DateTime.MinValue
        /// until assigned.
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
