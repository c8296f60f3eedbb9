namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// 項目のオプション (優先度)。
    /// </summary>
    public enum VoiceDictionaryEntryOptions
    {
        None = 0,
    }
}
