using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A question of the paper being taken: its group (danxuan/duoxuan/panduan/jiexi), number m in the group
    /// and n in the paper, the question model in data; status bit 1 answered, bit 2 marked.
    /// </summary>
    [Serializable]
    public class learn_test_treeview
    {
        private object _data;
        public object data
        {
            get { return _data; }
            set { _data = value; }
        }

        private string _group;
        public string group
        {
            get { return _group; }
            set { _group = value; }
        }

        private int _m;
        public int m
        {
            get { return _m; }
            set { _m = value; }
        }

        private int _n;
        public int n
        {
            get { return _n; }
            set { _n = value; }
        }

        private string _parent_no;
        public string parent_no
        {
            get { return _parent_no; }
            set { _parent_no = value; }
        }

        private string _software;
        public string software
        {
            get { return _software; }
            set { _software = value; }
        }

        private int _status;
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }

        private string _tag;
        public string tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
    }
}
