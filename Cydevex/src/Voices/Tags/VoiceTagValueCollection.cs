/*
 * Holds tag values in insertion order, allowing duplicates and null entries.
 */
using System.Collections.ObjectModel;

namespace Cydevex.Voices.Tags
{
    public class VoiceTagValueCollection : Collection<VoiceTagValue>
    {
    }
}
