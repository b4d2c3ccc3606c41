using System;

namespace SymeTec.Model
{
    /// <summary>
    /// The school or class an online user has joined.
    /// </summary>
    [Serializable]
    public class organization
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
    }
}
