using System.Globalization;

namespace Cydevex.Voices.FineSpeech
{
    /// <summary>
    /// An installed voice: its name and the dictionary files an engine instance loads for it.
    /// </summary>
    public class FineSpeechVoice : IVoice
    {
        public FineSpeechVoice(string name, string waveDictionaryFile, string langDictionaryFile)
        {
            IDName = name;
            WaveDictionaryFile = waveDictionaryFile;
            LangDictionaryFile = langDictionaryFile;
        }

        public CultureInfo Culture { get; } = CultureInfo.GetCultureInfo("ja-JP");
        public string DisplayName => IDName;
        public string IDName { get; }
        public string WaveDictionaryFile { get; }
        public string LangDictionaryFile { get; }
    }
}
