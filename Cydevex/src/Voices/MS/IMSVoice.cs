/*
 * Extends the voice contract with engine type, language and vendor, and defines a setting with a
 * SAPI name, speed, volume, pitch and a reset for them.
 */
using System.Speech.Synthesis;

namespace Cydevex.Voices.MS
{
    public interface IMSVoice : IVoice
    {
        MSVoiceType EngineType { get; }
        VoiceLanguage Language { get; }
        string Vendor { get; }
    }

    public interface IMSVoiceSetting : IVoiceSetting
    {
        string SAPIName { get; set; }
        int SAPISpeed { get; set; }
        int SAPIVolume { get; set; }
        int SAPIPitch { get; set; }
        void ResetSAPI();
    }
}
