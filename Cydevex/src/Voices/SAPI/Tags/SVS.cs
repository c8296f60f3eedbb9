using Cydevex.Voices.Tags;

namespace Cydevex.Voices.SAPI.Tags
{
    /// <summary>
    /// Rate of the Microsoft voices (-10 to 10).
    /// </summary>
    public class SVS : VoiceTag
    {
        public SVS() : base("MS速さ", "MS速さ", "Microsoft の音声の速さ (-10～10) を変えます。", @"-?\d+", Range(-10, 10))
        {
        }
    }
}
