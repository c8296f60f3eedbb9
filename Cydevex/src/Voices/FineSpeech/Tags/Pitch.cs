/*
 * Defines the pitch tag, whose values are the integers 1 to 9.
 */
using Cydevex.Voices.Tags;

namespace Cydevex.Voices.FineSpeech.Tags
{
    public class Pitch : VoiceTag
    {
        public Pitch() : base("高さ", "高さ", "声の高さ (1～9) を変えます。", @"\d+", Range(1, 9))
        {
        }
    }
}
