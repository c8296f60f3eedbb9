using System.Collections.Generic;

namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// 単語・読み・品詞・オプションで比べます。
    /// </summary>
    public class DictionaryEntryEqualityComparer : IEqualityComparer<VoiceDictionaryEntry>
    {
        public bool Equals(VoiceDictionaryEntry x, VoiceDictionaryEntry y)
        {
            return object.Equals(x, y);
        }

        public int GetHashCode(VoiceDictionaryEntry obj)
        {
            return obj?.GetHashCode() ?? 0;
        }
    }
}
