namespace SymeTec.Common
{
    /// <summary>
    /// String helpers. PageTest imports this class under its own name (a using alias) and calls
    /// none of its members; the string members the windows call are in Utils.
    /// </summary>
    public static class StringHelper
    {
    }
}
