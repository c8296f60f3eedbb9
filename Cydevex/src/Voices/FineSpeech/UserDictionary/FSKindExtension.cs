using Cydevex.Voices.Dictionary;
using Cydevex.Voices.FineSpeech.Wrapper;

namespace Cydevex.Voices.FineSpeech.UserDictionary
{
    /// <summary>
    /// The entry's Kind as the engine's part of speech: both number 普通名詞..一般記号 1..16.
    /// </summary>
    public static class FSKindExtension
    {
        public static UserDicWordKind GetFSKind(this VoiceDictionaryEntry entry) => (UserDicWordKind)entry.Kind;

        public static void SetFSKind(this VoiceDictionaryEntry entry, UserDicWordKind kind) => entry.Kind = (VoiceDictionaryEntryKinds)kind;
    }
}
