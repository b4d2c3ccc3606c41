/*
 * Records one sitting: its task and test, the raw answers in content, per-type result strings and
 * int scores, a float total, a status, the user and timestamps. The result and score members cover
 * tiankong and jieda as well as the four types a paper in learn_test_full lists. Every member is
 * an unchecked get/set pair. score_total is not computed from the six per-type scores, so it can
 * drift from their sum unless the caller sets it.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// One sitting of a test: the answers (XML) and the score per question type.
    /// </summary>
    [Serializable]
    public class learn_test_result
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _result_no;
        public string result_no
        {
            get { return _result_no; }
            set { _result_no = value; }
        }

        /// <summary>
        /// task_id and test_id are ids. task_no, task_title, test_no and test_title repeat display
        /// data beside them and are not looked up from the ids.
        /// </summary>
        private int _task_id;
        public int task_id
        {
            get { return _task_id; }
            set { _task_id = value; }
        }

        private int _test_id;
        public int test_id
        {
            get { return _test_id; }
            set { _test_id = value; }
        }

        private string _test_no;
        public string test_no
        {
            get { return _test_no; }
            set { _test_no = value; }
        }

        private string _test_title;
        public string test_title
        {
            get { return _test_title; }
            set { _test_title = value; }
        }

        /// <summary>
        /// Answers as one XML string that this class does not parse; q_answer models a single
        /// element of it.
        /// </summary>
        private string _content;
        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        /// <summary>
        /// One string per question type, with no format check here.
        /// </summary>
        private string _result_danxuan;
        public string result_danxuan
        {
            get { return _result_danxuan; }
            set { _result_danxuan = value; }
        }

        private string _result_duoxuan;
        public string result_duoxuan
        {
            get { return _result_duoxuan; }
            set { _result_duoxuan = value; }
        }

        private string _result_panduan;
        public string result_panduan
        {
            get { return _result_panduan; }
            set { _result_panduan = value; }
        }

        private string _result_tiankong;
        public string result_tiankong
        {
            get { return _result_tiankong; }
            set { _result_tiankong = value; }
        }

        private string _result_jieda;
        public string result_jieda
        {
            get { return _result_jieda; }
            set { _result_jieda = value; }
        }

        private string _result_jiexi;
        public string result_jiexi
        {
            get { return _result_jiexi; }
            set { _result_jiexi = value; }
        }

        /// <summary>
        /// Per-type scores are int. If danxuan, duoxuan and panduan are set to 30, 25 and 20, their
        /// sum of 75 still has to be written into score_total separately.
        /// </summary>
        private int _score_danxuan;
        public int score_danxuan
        {
            get { return _score_danxuan; }
            set { _score_danxuan = value; }
        }

        private int _score_duoxuan;
        public int score_duoxuan
        {
            get { return _score_duoxuan; }
            set { _score_duoxuan = value; }
        }

        private int _score_panduan;
        public int score_panduan
        {
            get { return _score_panduan; }
            set { _score_panduan = value; }
        }

        private int _score_tiankong;
        public int score_tiankong
        {
            get { return _score_tiankong; }
            set { _score_tiankong = value; }
        }

        private int _score_jieda;
        public int score_jieda
        {
            get { return _score_jieda; }
            set { _score_jieda = value; }
        }

        private int _score_jiexi;
        public int score_jiexi
        {
            get { return _score_jiexi; }
            set { _score_jiexi = value; }
        }

        /// <summary>
        /// A float, so a fractional total such as 87.5 can be held even though every per-type score
        /// is whole.
        /// </summary>
        private float _score_total;
        public float score_total
        {
            get { return _score_total; }
            set { _score_total = value; }
        }

        /// <summary>
        /// An int with no range; the class attaches no meaning to its values.
        /// </summary>
        private int _status;
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }

        private int _user_id;
        public int user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        private DateTime _add_time;
        public DateTime add_time
        {
            get { return _add_time; }
            set { _add_time = value; }
        }

        /// <summary>
        /// A field of its own, separate from learn_test_full.time_limit, with no unit or range
        /// check.
        /// </summary>
        private int _time_limit;
        public int time_limit
        {
            get { return _time_limit; }
            set { _time_limit = value; }
        }

        private string _task_no;
        public string task_no
        {
            get { return _task_no; }
            set { _task_no = value; }
        }

        private string _task_title;
        public string task_title
        {
            get { return _task_title; }
            set { _task_title = value; }
        }

        /// <summary>
        /// Stays DateTime.MinValue until assigned, like add_time.
        /// </summary>
        private DateTime _update_time;
        public DateTime update_time
        {
            get { return _update_time; }
            set { _update_time = value; }
        }
    }
}
