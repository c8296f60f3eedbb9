/*
 * Defines the intonation tag, whose values are the integers 1 to 9.
 */
using Cydevex.Voices.Tags;

namespace Cydevex.Voices.FineSpeech.Tags
{
    public class Intonation : VoiceTag
    {
        public Intonation() : base("抑揚", "抑揚", "抑揚の強さ (1～9) を変えます。", @"\d+", Range(1, 9))
        {
        }
    }
}
