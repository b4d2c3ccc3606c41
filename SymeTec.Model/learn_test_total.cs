/*
 * Holds one row of question statistics as unchecked get/set pairs. q_per_r is stored, not computed
 * from q_n_r and q_n, so it can disagree with them.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// Per-question statistics of a test: right answers q_n_r of q_n, rate q_per_r.
    /// </summary>
    [Serializable]
    public class learn_test_total
    {
        private int _q_id;
        public int q_id
        {
            get { return _q_id; }
            set { _q_id = value; }
        }

        private string _q_t;
        public string q_t
        {
            get { return _q_t; }
            set { _q_t = value; }
        }

        private string _q_e;
        public string q_e
        {
            get { return _q_e; }
            set { _q_e = value; }
        }

        private int _q_n_r;
        public int q_n_r
        {
            get { return _q_n_r; }
            set { _q_n_r = value; }
        }

        /// <summary>
        /// Zero is accepted. This class does no division, so any rate built from q_n_r over q_n
        /// must handle that case itself.
        /// </summary>
        private int _q_n;
        public int q_n
        {
            get { return _q_n; }
            set { _q_n = value; }
        }

        private double _q_per_r;
        public double q_per_r
        {
            get { return _q_per_r; }
            set { _q_per_r = value; }
        }
    }
}
