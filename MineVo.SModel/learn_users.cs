/*
 * A serializable record of one user. It holds numeric ids for identity, major, class and user,
 * plus candidate number, name, sex, email, salt, password, timestamps, class fields and
 * default-major fields. Every property simply reads or writes its private field, so nothing is
 * validated, trimmed or derived here.
 */
using System;

namespace MineVo.SModel
{
    [Serializable]
    public class learn_users
    {
        /// <summary>
        /// Int fields default to 0 when unset, so 0 cannot be told apart from an id that was never
        /// assigned.
        /// </summary>
        private int _id;

        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _identity_id;

        public int identity_id
        {
            get { return _identity_id; }
            set { _identity_id = value; }
        }
        private int _major_id;

        public int major_id
        {
            get { return _major_id; }
            set { _major_id = value; }
        }
        private int _class_id;

        public int class_id
        {
            get { return _class_id; }
            set { _class_id = value; }
        }
        private string _candidate_no;

        public string candidate_no
        {
            get { return _candidate_no; }
            set { _candidate_no = value; }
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
        private string _email;

        public string email
        {
            get { return _email; }
            set { _email = value; }
        }
        /// <summary>
        /// This is a separate string alongside password. The class neither generates it nor
        /// combines it with the password.
        /// </summary>
        private string _salt;

        public string salt
        {
            get { return _salt; }
            set { _salt = value; }
        }
        private string _password;

        public string password
        {
            get { return _password; }
            set { _password = value; }
        }
        private int _user_id;

        public int user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }
        /// <summary>
        /// This is non-nullable: an object never given an add time holds DateTime.MinValue, while
        /// update_time below stays null.
        /// </summary>
        private DateTime _add_time;

        public DateTime add_time
        {
            get { return _add_time; }
            set { _add_time = value; }
        }
        /// <summary>
        /// This is nullable, so null can mark a record with no update yet, unlike add_time.
        /// </summary>
        private DateTime? _update_time;

        public DateTime? update_time
        {
            get { return _update_time; }
            set { _update_time = value; }
        }    
        private string _class_title;

        public string class_title
        {
          get { return _class_title; }
          set { _class_title = value; }
         }
        /// <summary>
        /// This is a single string, not a collection. Any splitting of its contents happens outside
        /// this class.
        /// </summary>
        private string _class_list;

        public string class_list
        {
            get { return _class_list; }
            set { _class_list = value; }
        }

         /// <summary>
         /// The default major's id, title and call index are three independent fields, and setting
         /// one does not update the others.
         /// </summary>
         private int _default_major_id;

        public int default_major_id
        {
          get { return _default_major_id; }
          set { _default_major_id = value; }
         }

        private string _default_major_title;

        public string default_major_title
        {
          get { return _default_major_title; }
          set { _default_major_title = value; }
        }

        private string _default_major_callindex;

        public string default_major_callindex
        {
          get { return _default_major_callindex; }
          set { _default_major_callindex = value; }
        }

    }
}
