/*
 * Contract that writes a whole voice dictionary in one call.
 */
using System.Collections.Generic;

namespace Cydevex.Voices.Dictionary
{
    public interface IDictionaryWriter
    {
        void Write(IVoiceDictionary dic);
    }
}
