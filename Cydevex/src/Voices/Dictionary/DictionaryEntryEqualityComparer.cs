/*
 * Lets entries be compared through an IEqualityComparer by deferring to VoiceDictionaryEntry's own
 * Equals and GetHashCode; two nulls are equal, and a null hashes to 0.
 */
using System.Collections.Generic;

namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// Compares word, reading, kind and option.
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
