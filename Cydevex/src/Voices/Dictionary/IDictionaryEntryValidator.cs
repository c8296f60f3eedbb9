/*
 * Contract that decides whether one voice dictionary entry is acceptable.
 */
using System.Collections.Generic;

namespace Cydevex.Voices.Dictionary
{
    public interface  IDictionaryEntryValidator
    {
        bool IsValid(VoiceDictionaryEntry e);
    }
}
