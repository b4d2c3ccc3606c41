/*
 * Holds message text, the recipient string, an int success flag and the send time as unchecked
 * get/set pairs. The class neither sends anything nor parses mobiles.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A sent text message.
    /// </summary>
    [Serializable]
    public class sms_message
    {
        private string _content;
        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        private string _mobiles;
        public string mobiles
        {
            get { return _mobiles; }
            set { _mobiles = value; }
        }

        private int _is_success;
        public int is_success
        {
            get { return _is_success; }
            set { _is_success = value; }
        }

        /// <summary>
        /// Stays DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _send_time;
        public DateTime send_time
        {
            get { return _send_time; }
            set { _send_time = value; }
        }
    }
}
