using System;
using System.IO;
using System.Linq;

namespace Cydevex.Voices.FineSpeech
{
    /// <summary>
    /// Finds the installed voices: every dictionary in the system dictionary folder other than the
    /// language dictionary is a voice (wave) dictionary named by its file, e.g. dic\ゆき.DIC is
    /// "ゆき".
    /// </summary>
    public class FSVoiceFactory
    {
        private readonly IFSInitInfo init;

        public FSVoiceFactory(IFSInitInfo init)
        {
            this.init = init;
        }

        public VoiceCollection<FineSpeechVoice> Create()
        {
            var lang = Path.GetFullPath(init.FSLangDictionaryFile);
            var voices = new VoiceCollection<FineSpeechVoice>();
            foreach (var file in Directory.GetFiles(init.FSSystemDictionaryFolder, "*.DIC").OrderBy(f => f, StringComparer.Ordinal))
            {
                if (!string.Equals(Path.GetFullPath(file), lang, StringComparison.OrdinalIgnoreCase))
                {
                    voices.Add(new FineSpeechVoice(Path.GetFileNameWithoutExtension(file), file, init.FSLangDictionaryFile));
                }
            }
            return voices;
        }
    }
}
