namespace SymeTec.BLL.Win10
{
    /// <summary>
    /// One setting saved by a simulator (FileHelper.GetXFile): A = remark (the control's tag
    /// "page>title>label"), B = key (the control's name), C = value.
    /// </summary>
    public class Win10Config
    {
        public string A { get; set; }
        public string B { get; set; }
        public string C { get; set; }
    }
}
