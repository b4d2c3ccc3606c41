using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A subject of an ordered major.
    /// </summary>
    [Serializable]
    public class learn_major_subject
    {
        private int _subject_id;
        public int subject_id
        {
            get { return _subject_id; }
            set { _subject_id = value; }
        }
    }
}
