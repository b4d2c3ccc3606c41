using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A piece of program code read from a source file. DbHelperDao.GetFormValue takes a list of them
    /// and reads no member.
    /// </summary>
    [Serializable]
    public class CodeHelper
    {
    }
}
