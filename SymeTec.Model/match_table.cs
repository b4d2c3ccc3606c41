/*
 * Carries one checked point as strings: where it is found (class, object, field, property and its
 * type), the expected and found values, whether they matched, its score and remarks. Every string
 * member starts as string.Empty, so a new instance reads as empty text, not null, until a property
 * is assigned null.
 */
using System;

namespace SymeTec.Model
{
    /// <summary>
    /// One score point of a practical question: the object and property read from the file (Value expected, UserValue found).
    /// </summary>
    [Serializable]
    public class match_table
    {
        private string _ClassName = string.Empty;
        public string ClassName
        {
            get { return _ClassName; }
            set { _ClassName = value; }
        }

        private string _ObjectName = string.Empty;
        public string ObjectName
        {
            get { return _ObjectName; }
            set { _ObjectName = value; }
        }

        private string _FieldName = string.Empty;
        public string FieldName
        {
            get { return _FieldName; }
            set { _FieldName = value; }
        }

        private string _PropertyName = string.Empty;
        public string PropertyName
        {
            get { return _PropertyName; }
            set { _PropertyName = value; }
        }

        private string _PropertyType = string.Empty;
        public string PropertyType
        {
            get { return _PropertyType; }
            set { _PropertyType = value; }
        }

        private string _Value = string.Empty;
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        private string _UserValue = string.Empty;
        public string UserValue
        {
            get { return _UserValue; }
            set { _UserValue = value; }
        }

        /// <summary>
        /// An int defaulting to 0. The class never compares Value with UserValue, so this reflects
        /// only what the caller sets.
        /// </summary>
        private int _IsMatch;
        public int IsMatch
        {
            get { return _IsMatch; }
            set { _IsMatch = value; }
        }

        /// <summary>
        /// A string, not a number, so summing scores needs parsing, and the empty default is not a
        /// valid number for int.Parse.
        /// </summary>
        private string _Score = string.Empty;
        public string Score
        {
            get { return _Score; }
            set { _Score = value; }
        }

        private string _Remarks = string.Empty;
        public string Remarks
        {
            get { return _Remarks; }
            set { _Remarks = value; }
        }
    }
}
