/*
 * Holds one option of a choice question as plain get/set properties with no checks: its own id,
 * the owning question's id, text, order, a correctness flag and a deletion flag.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// One option of a choice question (table &lt;question table&gt;_option).
    /// </summary>
    [Serializable]
    public class learn_question_xuan_option
    {
        private int _option_id;
        public int option_id
        {
            get { return _option_id; }
            set { _option_id = value; }
        }

        /// <summary>
        /// Not validated against any question; a value of 0 or a missing id is stored as given.
        /// </summary>
        private int _question_id;
        public int question_id
        {
            get { return _question_id; }
            set { _question_id = value; }
        }

        private string _title;
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        private int _sort_id;
        public int sort_id
        {
            get { return _sort_id; }
            set { _sort_id = value; }
        }

        /// <summary>
        /// An int, so it is not limited to 0 or 1; nothing here stops several options of one
        /// question from being set.
        /// </summary>
        private int _is_correct;
        public int is_correct
        {
            get { return _is_correct; }
            set { _is_correct = value; }
        }

        /// <summary>
        /// Only an int flag: setting it removes nothing, and a list that holds this option keeps it
        /// until a caller drops it.
        /// </summary>
        private int _is_del;
        public int is_del
        {
            get { return _is_del; }
            set { _is_del = value; }
        }
    }
}
