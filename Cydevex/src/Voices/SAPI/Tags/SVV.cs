using Cydevex.Voices.Tags;

namespace Cydevex.Voices.SAPI.Tags
{
    /// <summary>
    /// Volume of the Microsoft voices (1 to 100).
    /// </summary>
    public class SVV : VoiceTag
    {
        public SVV() : base("MS音量", "MS音量", "Microsoft の音声の音量 (1～100) を変えます。", @"\d+", Range(10, 100, 10))
        {
        }
    }
}
