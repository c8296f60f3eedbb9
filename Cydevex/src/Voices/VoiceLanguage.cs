using System.Globalization;

namespace Cydevex.Voices
{
    /// <summary>
    /// A voice's language. Languages of the same culture are equal, so they serve as dictionary keys
    /// and in Distinct.
    /// </summary>
    public class VoiceLanguage
    {
        public VoiceLanguage(CultureInfo culture)
        {
            Culture = culture;
        }

        public CultureInfo Culture { get; }

        public string DisplayName => Culture.DisplayName;

        public override bool Equals(object obj)
        {
            return obj is VoiceLanguage l && l.Culture.Name == Culture.Name;
        }

        public override int GetHashCode()
        {
            return Culture.Name.GetHashCode();
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
