/*
 * Holds one answered question as seven members, one per attribute of the element and named as the
 * attributes. Only q_id and q_s are ints; the rest are strings stored without any format check.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// One answered question of a result XML (&lt;q q_id q_e q_sa q_sc q_a q_c q_s/&gt;).
    /// </summary>
    [Serializable]
    public class q_answer
    {
        private int _q_id;
        public int q_id
        {
            get { return _q_id; }
            set { _q_id = value; }
        }

        private string _q_e;
        public string q_e
        {
            get { return _q_e; }
            set { _q_e = value; }
        }

        private string _q_sa;
        public string q_sa
        {
            get { return _q_sa; }
            set { _q_sa = value; }
        }

        private string _q_sc;
        public string q_sc
        {
            get { return _q_sc; }
            set { _q_sc = value; }
        }

        private string _q_a;
        public string q_a
        {
            get { return _q_a; }
            set { _q_a = value; }
        }

        private string _q_c;
        public string q_c
        {
            get { return _q_c; }
            set { _q_c = value; }
        }

        /// <summary>
        /// The one int besides q_id, so an attribute value that is not numeric cannot be stored
        /// here and must be converted by whoever reads the XML.
        /// </summary>
        private int _q_s;
        public int q_s
        {
            get { return _q_s; }
            set { _q_s = value; }
        }
    }
}
