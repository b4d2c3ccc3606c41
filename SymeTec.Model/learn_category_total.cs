/*
 * Carries one count row for a category and a question type. It has no logic, and every field
 * starts at 0 or null.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// Question count of one category for one question type.
    /// </summary>
    [Serializable]
    public class learn_category_total
    {
        private int _category_id;
        public int category_id
        {
            get { return _category_id; }
            set { _category_id = value; }
        }

        private string _category_title;
        public string category_title
        {
            get { return _category_title; }
            set { _category_title = value; }
        }

        private string _element_type;
        public string element_type
        {
            get { return _element_type; }
            set { _element_type = value; }
        }

        /// <summary>
        /// num and total are independent ints; nothing here keeps num within total, so their
        /// meaning comes from the code that fills them.
        /// </summary>
        private int _num;
        public int num
        {
            get { return _num; }
            set { _num = value; }
        }

        private int _total;
        public int total
        {
            get { return _total; }
            set { _total = value; }
        }
    }
}
