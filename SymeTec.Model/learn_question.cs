/*
 * Pairs a question id with one image URL string as plain get/set properties; img_url stays null
 * until assigned.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A question picture of a paper.
    /// </summary>
    [Serializable]
    public class learn_question
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _img_url;
        public string img_url
        {
            get { return _img_url; }
            set { _img_url = value; }
        }
    }
}
