using System.Globalization;

namespace Cydevex.Voices.SAPI
{
    /// <summary>
    /// Languages the program names itself.
    /// </summary>
    public static class SAPIVoiceLanguages
    {
        public static VoiceLanguage 日本語 { get; } = new VoiceLanguage(new CultureInfo("ja-JP"));
    }
}
