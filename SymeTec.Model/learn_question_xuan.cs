/*
 * Holds a choice question as plain get/set properties: text, image URL, an options_json string,
 * standard_answer, standard_score, answer, score and flags, plus the albums and listOption lists.
 * Nothing here checks values or ties fields together. As a result, options_json and listOption can
 * disagree, as can this is_correct and the is_correct of each option, unless callers keep them in
 * step. Both lists are null until assigned.
 */
using System;
using System.Collections.Generic;

namespace SymeTec.Model
{
    /// <summary>
    /// A choice question of the server tables, with its albums and options.
    /// </summary>
    [Serializable]
    public class learn_question_xuan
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

        private string _element_type;
        public string element_type
        {
            get { return _element_type; }
            set { _element_type = value; }
        }

        private string _content;
        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        private string _img_url;
        public string img_url
        {
            get { return _img_url; }
            set { _img_url = value; }
        }

        /// <summary>
        /// Raw text held beside listOption; this class does not parse one into the other.
        /// </summary>
        private string _options_json;
        public string options_json
        {
            get { return _options_json; }
            set { _options_json = value; }
        }

        private string _standard_answer;
        public string standard_answer
        {
            get { return _standard_answer; }
            set { _standard_answer = value; }
        }

        private int _standard_score;
        public int standard_score
        {
            get { return _standard_score; }
            set { _standard_score = value; }
        }

        private string _details;
        public string details
        {
            get { return _details; }
            set { _details = value; }
        }

        private string _answer;
        public string answer
        {
            get { return _answer; }
            set { _answer = value; }
        }

        private string _tags;
        public string tags
        {
            get { return _tags; }
            set { _tags = value; }
        }

        private string _source;
        public string source
        {
            get { return _source; }
            set { _source = value; }
        }

        /// <summary>
        /// An int, like standard_score; a fractional mark cannot be stored here.
        /// </summary>
        private int _score;
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }

        /// <summary>
        /// An int, so nothing limits it to 0 or 1. Each learn_question_xuan_option carries its own
        /// is_correct, and nothing here links the two.
        /// </summary>
        private int _is_correct;
        public int is_correct
        {
            get { return _is_correct; }
            set { _is_correct = value; }
        }

        private int _status;
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }

        private int _number;
        public int number
        {
            get { return _number; }
            set { _number = value; }
        }

        private int _difficulty;
        public int difficulty
        {
            get { return _difficulty; }
            set { _difficulty = value; }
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

        private int _fuhe_id;
        public int fuhe_id
        {
            get { return _fuhe_id; }
            set { _fuhe_id = value; }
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

        /// <summary>
        /// Null until assigned, like listOption; iterating either before it is set throws
        /// NullReferenceException.
        /// </summary>
        private List<sys_albums> _albums;
        public List<sys_albums> albums
        {
            get { return _albums; }
            set { _albums = value; }
        }

        /// <summary>
        /// Each item carries its own question_id, which this class does not check against id. It
        /// also does not filter out items whose is_del is set.
        /// </summary>
        private List<learn_question_xuan_option> _listOption;
        public List<learn_question_xuan_option> listOption
        {
            get { return _listOption; }
            set { _listOption = value; }
        }
    }
}
