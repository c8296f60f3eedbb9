namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// Options (priority) of an entry.
    /// </summary>
    public enum VoiceDictionaryEntryOptions
    {
        None = 0,
    }
}
