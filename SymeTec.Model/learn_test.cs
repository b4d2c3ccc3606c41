/*
 * Holds one paper's listing data as plain get/set properties: title and description, the danxuan
 * string with its JSON form, jiexi_json, a start and end time, a visibility flag, a repeat flag,
 * copies, order and add time. No member checks or derives a value.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A paper as listed.
    /// </summary>
    [Serializable]
    public class learn_test
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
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
        /// danxuan and danxuan_json are two independent strings; setting one leaves the other
        /// unchanged, so they can disagree.
        /// </summary>
        private string _danxuan;
        public string danxuan
        {
            get { return _danxuan; }
            set { _danxuan = value; }
        }

        private string _danxuan_json;
        public string danxuan_json
        {
            get { return _danxuan_json; }
            set { _danxuan_json = value; }
        }

        private string _jiexi_json;
        public string jiexi_json
        {
            get { return _jiexi_json; }
            set { _jiexi_json = value; }
        }

        /// <summary>
        /// startTime and endTime are not checked against each other. An endTime earlier than
        /// startTime is stored as is, and either reads DateTime.MinValue if unset.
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

        private int _is_show;
        public int is_show
        {
            get { return _is_show; }
            set { _is_show = value; }
        }

        /// <summary>
        /// An int rather than a bool, so any integer is accepted.
        /// </summary>
        private int _is_repeat;
        public int is_repeat
        {
            get { return _is_repeat; }
            set { _is_repeat = value; }
        }

        /// <summary>
        /// An int with no lower bound; 0 or a negative count is accepted as given.
        /// </summary>
        private int _copies;
        public int copies
        {
            get { return _copies; }
            set { _copies = value; }
        }

        private int _sort_id;
        public int sort_id
        {
            get { return _sort_id; }
            set { _sort_id = value; }
        }

        private DateTime _add_time;
        public DateTime add_time
        {
            get { return _add_time; }
            set { _add_time = value; }
        }
    }
}
