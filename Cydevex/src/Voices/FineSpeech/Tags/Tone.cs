/*
 * Defines the voice-quality tag, with ten values from 0 to 9.
 */
using Cydevex.Voices.Tags;

namespace Cydevex.Voices.FineSpeech.Tags
{
    public class Tone : VoiceTag
    {
        public Tone() : base("声質", "声質", "声質 (0～9) を変えます。", @"\d+", Range(0, 9))
        {
        }
    }
}
