/*
 * Holds an account's login and contact data, its identity_id and three linked objects: a
 * learn_test_student, a staff and an organization. All three start null and are plain get/set
 * pairs, so identity_id does not force the matching profile to be present. A consumer must
 * null-check studentModel or staffModel before use.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// An online user account; identity_id 1 is a student, 2 staff, each with its profile and organization.
    /// </summary>
    [Serializable]
    public class users
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _user_name;
        public string user_name
        {
            get { return _user_name; }
            set { _user_name = value; }
        }

        private string _nick_name;
        public string nick_name
        {
            get { return _nick_name; }
            set { _nick_name = value; }
        }

        private string _sex;
        public string sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        private string _mobile;
        public string mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        /// <summary>
        /// password and salt are stored exactly as assigned; the class does no hashing or
        /// comparison.
        /// </summary>
        private string _password;
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }

        private string _salt;
        public string salt
        {
            get { return _salt; }
            set { _salt = value; }
        }

        /// <summary>
        /// Any int is accepted; nothing here rejects values other than 1 and 2.
        /// </summary>
        private int _identity_id;
        public int identity_id
        {
            get { return _identity_id; }
            set { _identity_id = value; }
        }

        private learn_test_student _studentModel;
        public learn_test_student studentModel
        {
            get { return _studentModel; }
            set { _studentModel = value; }
        }

        private staff _staffModel;
        public staff staffModel
        {
            get { return _staffModel; }
            set { _staffModel = value; }
        }

        private organization _orgModel;
        public organization orgModel
        {
            get { return _orgModel; }
            set { _orgModel = value; }
        }
    }
}
