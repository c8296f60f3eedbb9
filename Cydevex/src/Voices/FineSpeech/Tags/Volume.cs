/*
 * Defines the volume tag, whose values are the integers 1 to 9.
 */
using Cydevex.Voices.Tags;

namespace Cydevex.Voices.FineSpeech.Tags
{
    public class Volume : VoiceTag
    {
        public Volume() : base("音量", "音量", "音量 (1～9) を変えます。", @"\d+", Range(1, 9))
        {
        }
    }
}
