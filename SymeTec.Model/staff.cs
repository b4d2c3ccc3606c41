/*
 * Holds a staff member's id, real name and sex as unchecked get/set pairs. users.staffModel points
 * to an instance, and sex is a free string, not an enum.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// The staff profile of an online user.
    /// </summary>
    [Serializable]
    public class staff
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _real_name;
        public string real_name
        {
            get { return _real_name; }
            set { _real_name = value; }
        }

        private string _sex;
        public string sex
        {
            get { return _sex; }
            set { _sex = value; }
        }
    }
}
