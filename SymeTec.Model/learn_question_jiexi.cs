/*
 * Holds an analysis question as plain get/set properties: text and scoring data as strings and
 * ints, two timestamps, and lists of sys_attach and match_table objects. No property validates or
 * derives anything, so callers supply each value, and every list starts as null rather than empty.
 * Because the class is [Serializable], formatters such as BinaryFormatter copy the private backing
 * fields by name, so renaming one changes the serialized form.
 */
using System;
using System.Collections.Generic;

namespace SymeTec.Model
{
    /// <summary>
    /// An analysis question of the server table, with its attachments.
    /// </summary>
    [Serializable]
    public class learn_question_jiexi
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

        private string _content;
        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        private string _content_details;
        public string content_details
        {
            get { return _content_details; }
            set { _content_details = value; }
        }

        private string _tags;
        public string tags
        {
            get { return _tags; }
            set { _tags = value; }
        }

        private string _element_type;
        public string element_type
        {
            get { return _element_type; }
            set { _element_type = value; }
        }

        private string _software;
        public string software
        {
            get { return _software; }
            set { _software = value; }
        }

        private string _su_cai_a;
        public string su_cai_a
        {
            get { return _su_cai_a; }
            set { _su_cai_a = value; }
        }

        private string _su_cai_b;
        public string su_cai_b
        {
            get { return _su_cai_b; }
            set { _su_cai_b = value; }
        }

        private string _yang_zhang;
        public string yang_zhang
        {
            get { return _yang_zhang; }
            set { _yang_zhang = value; }
        }

        /// <summary>
        /// Kept as raw text. listMT is a separate property, and nothing here keeps the two in step.
        /// </summary>
        private string _json_score_point;
        public string json_score_point
        {
            get { return _json_score_point; }
            set { _json_score_point = value; }
        }

        private string _answer;
        public string answer
        {
            get { return _answer; }
            set { _answer = value; }
        }

        private int _standard_score;
        public int standard_score
        {
            get { return _standard_score; }
            set { _standard_score = value; }
        }

        /// <summary>
        /// An int here, while learn_question_jiexi_full holds score as a float. Copying a
        /// fractional score into this class needs an explicit cast that truncates toward zero, so
        /// 7.5f becomes 7.
        /// </summary>
        private int _score;
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }

        /// <summary>
        /// is_show and status are plain ints with no range check, so any integer round-trips
        /// unchanged.
        /// </summary>
        private int _is_show;
        public int is_show
        {
            get { return _is_show; }
            set { _is_show = value; }
        }

        private int _status;
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }

        private int _sort_id;
        public int sort_id
        {
            get { return _sort_id; }
            set { _sort_id = value; }
        }

        private string _user_name;
        public string user_name
        {
            get { return _user_name; }
            set { _user_name = value; }
        }

        private string _admin_name;
        public string admin_name
        {
            get { return _admin_name; }
            set { _admin_name = value; }
        }

        /// <summary>
        /// A DateTime struct, so an unset value reads as DateTime.MinValue rather than null; the
        /// same holds for update_time.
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

        /// <summary>
        /// The four attachment lists are independent of each other and of the su_cai_a, su_cai_b
        /// and yang_zhang strings. Each is null until assigned, so iterating or adding to one that
        /// was never set throws NullReferenceException.
        /// </summary>
        private List<sys_attach> _attach;
        public List<sys_attach> attach
        {
            get { return _attach; }
            set { _attach = value; }
        }

        private List<sys_attach> _attach_su_cai_a;
        public List<sys_attach> attach_su_cai_a
        {
            get { return _attach_su_cai_a; }
            set { _attach_su_cai_a = value; }
        }

        private List<sys_attach> _attach_su_cai_b;
        public List<sys_attach> attach_su_cai_b
        {
            get { return _attach_su_cai_b; }
            set { _attach_su_cai_b = value; }
        }

        private List<sys_attach> _attach_yang_zhang;
        public List<sys_attach> attach_yang_zhang
        {
            get { return _attach_yang_zhang; }
            set { _attach_yang_zhang = value; }
        }

        /// <summary>
        /// Has the same null default as the attachment lists; this class does not fill it from
        /// json_score_point.
        /// </summary>
        private List<match_table> _listMT;
        public List<match_table> listMT
        {
            get { return _listMT; }
            set { _listMT = value; }
        }
    }
}
