using System;

namespace SymeTec.Model
{
    /// <summary>
    /// One option of a choice question as kept in options_json: text t, option index o_i,
    /// question id q_i, i_c 1 when correct.
    /// </summary>
    [Serializable]
    public class option_keys
    {
        private int _o_i;
        public int o_i
        {
            get { return _o_i; }
            set { _o_i = value; }
        }

        private int _q_i;
        public int q_i
        {
            get { return _q_i; }
            set { _q_i = value; }
        }

        private string _t;
        public string t
        {
            get { return _t; }
            set { _t = value; }
        }

        private int _i_c;
        public int i_c
        {
            get { return _i_c; }
            set { _i_c = value; }
        }
    }
}
