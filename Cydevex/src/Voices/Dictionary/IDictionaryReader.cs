/*
 * Contract that supplies voice dictionary entries as an enumerable sequence.
 */
using System.Collections.Generic;

namespace Cydevex.Voices.Dictionary
{
    public interface IDictionaryReader
    {
        IEnumerable<VoiceDictionaryEntry> GetEntries();
    }
}
