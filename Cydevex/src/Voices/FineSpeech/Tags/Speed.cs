/*
 * Defines the reading-speed tag, whose values are the integers 1 to 9.
 */
using Cydevex.Voices.Tags;

namespace Cydevex.Voices.FineSpeech.Tags
{
    public class Speed : VoiceTag
    {
        public Speed() : base("速さ", "速さ", "読み上げの速さ (1～9) を変えます。", @"\d+", Range(1, 9))
        {
        }
    }
}
