namespace SymeTec.Common.XCache
{
    /// <summary>
    /// Bits of a question's is_show: Bi = for VIP members only (64), Biao = still being tested (128).
    /// </summary>
    public enum IsShow
    {
        Bi = 64,
        Biao = 128
    }
}
