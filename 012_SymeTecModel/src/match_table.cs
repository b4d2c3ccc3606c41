using System;

namespace SymeTec.Model
{
    /// <summary>
    /// One score point of a practical question: the object and property read from the file (Value expected, UserValue found).
    /// </summary>
    [Serializable]
    public class match_table
    {
        private string _ClassName;
        public string ClassName
        {
            get { return _ClassName; }
            set { _ClassName = value; }
        }

        private string _ObjectName;
        public string ObjectName
        {
            get { return _ObjectName; }
            set { _ObjectName = value; }
        }

        private string _FieldName;
        public string FieldName
        {
            get { return _FieldName; }
            set { _FieldName = value; }
        }

        private string _PropertyName;
        public string PropertyName
        {
            get { return _PropertyName; }
            set { _PropertyName = value; }
        }

        private string _PropertyType;
        public string PropertyType
        {
            get { return _PropertyType; }
            set { _PropertyType = value; }
        }

        private string _Value;
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        private string _UserValue;
        public string UserValue
        {
            get { return _UserValue; }
            set { _UserValue = value; }
        }

        private int _IsMatch;
        public int IsMatch
        {
            get { return _IsMatch; }
            set { _IsMatch = value; }
        }

        private string _Score;
        public string Score
        {
            get { return _Score; }
            set { _Score = value; }
        }

        private string _Remarks;
        public string Remarks
        {
            get { return _Remarks; }
            set { _Remarks = value; }
        }
    }
}
