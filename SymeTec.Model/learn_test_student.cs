/*
 * Holds a student's id, name and sex as unchecked get/set pairs. users.studentModel points to an
 * instance, and sex is a free string, not an enum.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// The student profile of an online user.
    /// </summary>
    [Serializable]
    public class learn_test_student
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _sex;
        public string sex
        {
            get { return _sex; }
            set { _sex = value; }
        }
    }
}
