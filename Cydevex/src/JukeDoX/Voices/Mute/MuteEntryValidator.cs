using Cydevex.Voices.Dictionary;

namespace Cydevex.JukeDoX.Voices.Mute
{
    /// <summary>
    /// A mute entry is only a word, so an entry is valid when its word is not blank.
    /// </summary>
    public class MuteEntryValidator : IDictionaryEntryValidator
    {
        public bool IsValid(VoiceDictionaryEntry e)
        {
            return !string.IsNullOrWhiteSpace(e?.Word);
        }
    }
}
