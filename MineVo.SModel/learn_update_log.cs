/*
 * A serializable record that pairs a major's numeric id and call index with an update time. Values
 * pass straight to private fields without checks.
 */
using System;

namespace MineVo.SModel
{
    [Serializable]
    public class learn_update_log
    {
        private int _id;

        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _major_id;

        public int major_id
        {
            get { return _major_id; }
            set { _major_id = value; }
        }
        /// <summary>
        /// Nothing keeps this in step with major_id. The two are set independently.
        /// </summary>
        private string _major_call_index;

        public string major_call_index
        {
            get { return _major_call_index; }
            set { _major_call_index = value; }
        }
        /// <summary>
        /// This is non-nullable, so a time that was never set reads as DateTime.MinValue, not null.
        /// </summary>
        private DateTime _update_time;

        public DateTime update_time
        {
            get { return _update_time; }
            set { _update_time = value; }
        }
       
    }
}
