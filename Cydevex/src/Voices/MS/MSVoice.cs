using System.Globalization;

namespace Cydevex.Voices.MS
{
    /// <summary>
    /// An installed voice of one Microsoft engine. IDName is the engine's own voice name, the one
    /// the setting stores and SelectVoice takes.
    /// </summary>
    public class MSVoice : IMSVoice
    {
        public MSVoice(MSVoiceType engineType, string name, CultureInfo culture, string vendor)
        {
            EngineType = engineType;
            IDName = name;
            Culture = culture;
            Language = new VoiceLanguage(culture);
            Vendor = vendor;
        }

        public CultureInfo Culture { get; }
        public string DisplayName => IDName;
        public string IDName { get; }
        public MSVoiceType EngineType { get; }
        public VoiceLanguage Language { get; }
        public string Vendor { get; }
    }
}
