/*
 * A plain serializable holder with no logic: callers fill and read whichever fields a given reply
 * uses. Nothing is set on construction, so status starts at 0 and every string, the user and the
 * list start as null.
 */
using System;
using System.Collections.Generic;

namespace SymeTec.Model
{
    /// <summary>
    /// A reply of the server's ajax handlers: status (1 success), message and a tag carrying the result;
    /// the login reply adds the user and the majors ordered, and license.json keeps it.
    /// </summary>
    [Serializable]
    public class Msg
    {
        /// <summary>
        /// A new reply reads 0 here until it is set.
        /// </summary>
        private int _status;
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }

        private string _msg;
        public string msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        private string _status_text;
        public string status_text
        {
            get { return _status_text; }
            set { _status_text = value; }
        }

        private string _tag;
        public string tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        private string _tag1;
        public string tag1
        {
            get { return _tag1; }
            set { _tag1 = value; }
        }

        private string _tag2;
        public string tag2
        {
            get { return _tag2; }
            set { _tag2 = value; }
        }

        private string _client_mac;
        public string client_mac
        {
            get { return _client_mac; }
            set { _client_mac = value; }
        }

        /// <summary>
        /// This stays null in any reply that does not set it, so readers must check it before use.
        /// </summary>
        private users _modelUser;
        public users modelUser
        {
            get { return _modelUser; }
            set { _modelUser = value; }
        }

        /// <summary>
        /// This is null rather than empty when unset; iterating it without a check throws.
        /// </summary>
        private List<learn_order_major> _listOrderMajor;
        public List<learn_order_major> listOrderMajor
        {
            get { return _listOrderMajor; }
            set { _listOrderMajor = value; }
        }
    }
}
