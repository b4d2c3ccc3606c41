/*
 * Holds a picture's thumbnail path, full-size path and remark as strings that start as null. The
 * class neither checks the paths nor keeps the two in step.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// One picture of a question (table learn_albums).
    /// </summary>
    [Serializable]
    public class sys_albums
    {
        private string _thumb_path;
        public string thumb_path
        {
            get { return _thumb_path; }
            set { _thumb_path = value; }
        }

        private string _original_path;
        public string original_path
        {
            get { return _original_path; }
            set { _original_path = value; }
        }

        private string _remark;
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
    }
}
