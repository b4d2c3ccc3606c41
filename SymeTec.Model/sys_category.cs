/*
 * Holds one category node as unchecked get/set pairs. parent_id, class_list and class_layer
 * describe the node's place in the tree but are set independently, so changing parent_id does not
 * update the path or the depth.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A node of a category tree; class_list is the path of ids (",1,5,"), class_layer the depth.
    /// </summary>
    [Serializable]
    public class sys_category
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _channel_id;
        public int channel_id
        {
            get { return _channel_id; }
            set { _channel_id = value; }
        }

        private string _title;
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        private string _call_index;
        public string call_index
        {
            get { return _call_index; }
            set { _call_index = value; }
        }

        private int _parent_id;
        public int parent_id
        {
            get { return _parent_id; }
            set { _parent_id = value; }
        }

        private string _class_list;
        public string class_list
        {
            get { return _class_list; }
            set { _class_list = value; }
        }

        /// <summary>
        /// Stored, not derived from class_list; for a path such as ",1,5," the caller must set a
        /// matching layer itself.
        /// </summary>
        private int _class_layer;
        public int class_layer
        {
            get { return _class_layer; }
            set { _class_layer = value; }
        }
    }
}
