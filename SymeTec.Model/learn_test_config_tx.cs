/*
 * Carries, for one category, a question count and a per-question score for each of the four
 * question types danxuan, duoxuan, panduan and jiexi. Every member is a plain get/set pair with no
 * checks, so counts and scores of zero or below are stored as given.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// One item of learn_test_config.config_json: how many questions of each type a category gives, and their score.
    /// </summary>
    [Serializable]
    public class learn_test_config_tx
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

        /// <summary>
        /// Count of danxuan questions for the category. The four *_total members pair one to one
        /// with the four *_standard_score members below.
        /// </summary>
        private int _danxuan_total;
        public int danxuan_total
        {
            get { return _danxuan_total; }
            set { _danxuan_total = value; }
        }

        private int _duoxuan_total;
        public int duoxuan_total
        {
            get { return _duoxuan_total; }
            set { _duoxuan_total = value; }
        }

        private int _panduan_total;
        public int panduan_total
        {
            get { return _panduan_total; }
            set { _panduan_total = value; }
        }

        private int _jiexi_total;
        public int jiexi_total
        {
            get { return _jiexi_total; }
            set { _jiexi_total = value; }
        }

        /// <summary>
        /// Score per danxuan question, kept as an int, unlike the decimal standard_score of
        /// learn_test_full, so a fractional point cannot be held here.
        /// </summary>
        private int _danxuan_standard_score;
        public int danxuan_standard_score
        {
            get { return _danxuan_standard_score; }
            set { _danxuan_standard_score = value; }
        }

        private int _duoxuan_standard_score;
        public int duoxuan_standard_score
        {
            get { return _duoxuan_standard_score; }
            set { _duoxuan_standard_score = value; }
        }

        private int _panduan_standard_score;
        public int panduan_standard_score
        {
            get { return _panduan_standard_score; }
            set { _panduan_standard_score = value; }
        }

        private int _jiexi_standard_score;
        public int jiexi_standard_score
        {
            get { return _jiexi_standard_score; }
            set { _jiexi_standard_score = value; }
        }
    }
}
