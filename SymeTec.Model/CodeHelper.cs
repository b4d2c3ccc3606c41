using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A piece of program code read from a source file; flag 2 marks a part the student writes.
    /// DbHelperDao.GetFormValue takes a list of them and reads no member.
    /// </summary>
    [Serializable]
    public class CodeHelper
    {
        private string _code;
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }

        private int _flag;
        public int flag
        {
            get { return _flag; }
            set { _flag = value; }
        }
    }
}
