/*
 * Carries an ordered major's id, title, call index and subject configuration as plain get/set
 * properties with no validation.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A major the user has ordered; config_json lists its subjects (learn_major_subject).
    /// </summary>
    [Serializable]
    public class learn_order_major
    {
        private int _major_id;
        public int major_id
        {
            get { return _major_id; }
            set { _major_id = value; }
        }

        private string _major_title;
        public string major_title
        {
            get { return _major_title; }
            set { _major_title = value; }
        }

        private string _major_call_index;
        public string major_call_index
        {
            get { return _major_call_index; }
            set { _major_call_index = value; }
        }

        /// <summary>
        /// Stored as an unparsed string that is null until set. Nothing in this class turns it into
        /// learn_major_subject items.
        /// </summary>
        private string _config_json;
        public string config_json
        {
            get { return _config_json; }
            set { _config_json = value; }
        }
    }
}
