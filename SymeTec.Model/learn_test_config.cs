/*
 * Holds one test plan as plain get/set properties: a plan number, owner, title and category mix,
 * then a count, a score and a done string for each of four question types. It also has source
 * flags, a time limit, a default flag, a major id and an add time. The class stores no total. For
 * example, 20 danxuan at 2 points plus 5 jiexi at 10 points gives 40 + 50 = 90, which must be
 * computed from the fields.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A test plan: counts and scores per question type, the category mix (config_json) and the ids done.
    /// </summary>
    [Serializable]
    public class learn_test_config
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _plan_no;
        public string plan_no
        {
            get { return _plan_no; }
            set { _plan_no = value; }
        }

        private int _user_id;
        public int user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        private string _title;
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Raw text; nothing here parses it or checks that its mix matches the counts below.
        /// </summary>
        private string _config_json;
        public string config_json
        {
            get { return _config_json; }
            set { _config_json = value; }
        }

        /// <summary>
        /// Each count is an int with no range check, so 0 or a negative value is stored as given.
        /// </summary>
        private int _danxuan_count;
        public int danxuan_count
        {
            get { return _danxuan_count; }
            set { _danxuan_count = value; }
        }

        private int _duoxuan_count;
        public int duoxuan_count
        {
            get { return _duoxuan_count; }
            set { _duoxuan_count = value; }
        }

        private int _panduan_count;
        public int panduan_count
        {
            get { return _panduan_count; }
            set { _panduan_count = value; }
        }

        private int _jiexi_count;
        public int jiexi_count
        {
            get { return _jiexi_count; }
            set { _jiexi_count = value; }
        }

        /// <summary>
        /// These score fields are ints, so half points cannot be held here, even though
        /// learn_question_jiexi_full.score is a float.
        /// </summary>
        private int _danxuan_score;
        public int danxuan_score
        {
            get { return _danxuan_score; }
            set { _danxuan_score = value; }
        }

        private int _duoxuan_score;
        public int duoxuan_score
        {
            get { return _duoxuan_score; }
            set { _duoxuan_score = value; }
        }

        private int _panduan_score;
        public int panduan_score
        {
            get { return _panduan_score; }
            set { _panduan_score = value; }
        }

        private int _jiexi_score;
        public int jiexi_score
        {
            get { return _jiexi_score; }
            set { _jiexi_score = value; }
        }

        /// <summary>
        /// The four done strings are raw text; this class neither parses them nor compares their
        /// contents with the matching count.
        /// </summary>
        private string _danxuan_done;
        public string danxuan_done
        {
            get { return _danxuan_done; }
            set { _danxuan_done = value; }
        }

        private string _duoxuan_done;
        public string duoxuan_done
        {
            get { return _duoxuan_done; }
            set { _duoxuan_done = value; }
        }

        private string _panduan_done;
        public string panduan_done
        {
            get { return _panduan_done; }
            set { _panduan_done = value; }
        }

        private string _jiexi_done;
        public string jiexi_done
        {
            get { return _jiexi_done; }
            set { _jiexi_done = value; }
        }

        /// <summary>
        /// is_from and is_sys are two separate int flags that this class does not relate.
        /// </summary>
        private int _is_from;
        public int is_from
        {
            get { return _is_from; }
            set { _is_from = value; }
        }

        private int _is_sys;
        public int is_sys
        {
            get { return _is_sys; }
            set { _is_sys = value; }
        }

        /// <summary>
        /// An int; a new instance holds 0, and nothing here rejects a negative value.
        /// </summary>
        private int _time_limit;
        public int time_limit
        {
            get { return _time_limit; }
            set { _time_limit = value; }
        }

        /// <summary>
        /// Each instance holds its own flag; nothing here ensures that only one plan per user or
        /// major has it set.
        /// </summary>
        private int _is_default;
        public int is_default
        {
            get { return _is_default; }
            set { _is_default = value; }
        }

        private int _major_id;
        public int major_id
        {
            get { return _major_id; }
            set { _major_id = value; }
        }

        /// <summary>
        /// A DateTime struct that reads DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _add_time;
        public DateTime add_time
        {
            get { return _add_time; }
            set { _add_time = value; }
        }
    }
}
