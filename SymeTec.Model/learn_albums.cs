using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A picture row, ordered by id.
    /// </summary>
    [Serializable]
    public class learn_albums
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
