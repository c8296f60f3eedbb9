using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.JukeDoX.Voices.Mute;
using Cydevex.Voices.SAPI.UserDictionary;
using Cydevex.Voices.Tags;

namespace Cydevex.Voices.MS
{
    /// <summary>
    /// Drives SAPI and, when MSSPEnabled, the Speech Platform. The voices of both engines share one
    /// collection keyed by the engine's voice name, and every language they speak has a
    /// SAPIDictionary in DictFolder.
    /// </summary>
    public class MSVoiceControl : IVoiceControl<IMSVoiceSetting, IMSVoice>
    {
        private readonly IMSVoiceSynth[] synths;
        private readonly MuteDictionary mute;
        private readonly VoiceTags tags;

        public MSVoiceControl(IMSVoiceInitInfo init, IMSVoiceSetting set, MuteDictionary mute, VoiceTags tags, TestPlayer tp)
        {
            Setting = set;
            this.mute = mute;
            this.tags = tags;
            TestPlayer = tp;
            synths = init.MSSPEnabled
                ? new IMSVoiceSynth[] { new SAPIVoiceSynth(tags), new MSSPVoiceSynth(tags) }
                : new IMSVoiceSynth[] { new SAPIVoiceSynth(tags) };
            // The voice names become the values of the voice switch tag, after "JPN".
            foreach (var v in synths.SelectMany(s => s.Voices))
            {
                Voices.Add(v);
                tags.SVChange.Values.Add(new VoiceTagValue(v.IDName));
            }
            Directory.CreateDirectory(init.DictFolder);
            foreach (var lang in Voices.Select(v => v.Language).Distinct())
            {
                Dictionaries.Add(new SAPIDictionary(lang, Path.Combine(init.DictFolder, init.DictPrefix + lang.Culture.Name + init.DictExtension)));
            }
        }

        public IMSVoiceSetting Setting { get; }

        public VoiceCollection<IMSVoice> Voices { get; } = new VoiceCollection<IMSVoice>();

        public SAPIDictionaryCollection Dictionaries { get; } = new SAPIDictionaryCollection();

        public TestPlayer TestPlayer { get; }

        /// <summary>
        /// Null for a name no engine has, or for null.
        /// </summary>
        public VoiceLanguage GetLanguage(string voiceName)
        {
            return voiceName != null && Voices.Contains(voiceName) ? Voices[voiceName].Language : null;
        }

        public SynthesizedData Synth(string text)
        {
            return Synth(text, Setting);
        }

        /// <summary>
        /// Reads with the voice the text's voice switch tag names, or without one the voice
        /// setting.SAPIName names (an unknown name throws). The voice switch tags are dropped, then
        /// the muted words, and that language's dictionary words become their readings; the SVS/SVV
        /// tags go on to the engine.
        /// </summary>
        public SynthesizedData Synth(string taggedText, IMSVoiceSetting setting)
        {
            var svchange = Regex.Match(taggedText, tags.SVChange.ValueRegex);
            var voice = Voices[svchange.Success ? svchange.Groups[VoiceTags.ValueGroupName].Value : setting.SAPIName];
            var text = ReplaceWords(Regex.Replace(taggedText, tags.SVChange.TagRegex, ""), voice.Language);
            var data = synths.First(s => s.Voices.Contains(voice)).Synth(text, voice, setting);
            data.OriginalString = taggedText;
            return data;
        }

        /// <summary>
        /// A reading from the dictionary screens, read by the first voice of that language.
        /// </summary>
        public SynthesizedData Synth(string reading, VoiceLanguage lang)
        {
            var synth = synths.First(s => s.Supports(lang));
            return synth.Synth(reading, synth.Voices.First(v => v.Language.Equals(lang)), Setting);
        }

        /// <summary>
        /// One pass, longest word first; the SVS/SVV tags come first in the pattern, so no word
        /// breaks into them. A muted word wins over the same word in the dictionary.
        /// </summary>
        private string ReplaceWords(string text, VoiceLanguage lang)
        {
            var words = Dictionaries[lang].Select(e => (e.Word, e.Reading))
                .Concat(mute.Select(e => (e.Word, Reading: "")))
                .Where(w => !string.IsNullOrEmpty(w.Word))
                .GroupBy(w => w.Word)
                .ToDictionary(g => g.Key, g => g.Last().Reading);
            if (words.Count == 0)
            {
                return text;
            }
            var pattern = string.Join("|", new[] { tags.SVS.TagRegex, tags.SVV.TagRegex }
                .Concat(words.Keys.OrderByDescending(w => w.Length).Select(Regex.Escape)));
            return Regex.Replace(text, pattern, m => words.TryGetValue(m.Value, out var r) ? r : m.Value);
        }

        public void Dispose()
        {
            foreach (var s in synths)
            {
                s.Dispose();
            }
        }
    }
}
