/*
 * A serializable record of an id, an item and its content. Each property reads or writes its
 * private field directly, so serialization captures exactly those fields.
 */
using System;

namespace MineVo.SModel
{
    [Serializable]
    public class learn_cache
    {
        private int _id;

        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _item;

        public string item
        {
            get { return _item; }
            set { _item = value; }
        }
        private string _content;

        public string content
        {
            get { return _content; }
            set { _content = value; }
        }
       
    }
}
