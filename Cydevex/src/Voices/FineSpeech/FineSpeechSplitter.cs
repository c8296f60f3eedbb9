using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.JukeDoX.Voices.Mute;
using Cydevex.Voices.Tags;

namespace Cydevex.Voices.FineSpeech
{
    /// <summary>
    /// Cuts tagged text at the Kind tags into pieces for one voice each. The Kind and SVChange tag
    /// text and the muted words are dropped; the other tags stay for the engine's text commands.
    /// Pieces left blank are skipped.
    /// </summary>
    public class FineSpeechSplitter
    {
        private readonly VoiceCollection<FineSpeechVoice> voices;
        private readonly MuteDictionary mute;
        private readonly IVoiceTag kind;
        private readonly IVoiceTag change;

        public FineSpeechSplitter(VoiceCollection<FineSpeechVoice> voices, MuteDictionary mute, IVoiceTag kind, IVoiceTag change)
        {
            this.voices = voices;
            this.mute = mute;
            this.kind = kind;
            this.change = change;
        }

        /// <summary>
        /// Text before the first Kind tag goes to defaultVoice. An unknown voice name throws, as
        /// FineSpeechVoiceControl.GetVoice does.
        /// </summary>
        public IEnumerable<(FineSpeechVoice Voice, string Text)> Split(string taggedText, FineSpeechVoice defaultVoice)
        {
            var voice = defaultVoice;
            var pos = 0;
            var pieces = new List<(FineSpeechVoice, string)>();
            foreach (Match m in Regex.Matches(taggedText, kind.TagRegex))
            {
                pieces.Add((voice, taggedText.Substring(pos, m.Index - pos)));
                voice = voices[Regex.Match(m.Value, kind.ValueRegex).Groups[VoiceTags.ValueGroupName].Value];
                pos = m.Index + m.Length;
            }
            pieces.Add((voice, taggedText.Substring(pos)));
            return from p in pieces
                   let text = Clean(p.Item2)
                   where !string.IsNullOrWhiteSpace(text)
                   select (p.Item1, text);
        }

        private string Clean(string text)
        {
            text = Regex.Replace(text, change.TagRegex, "");
            // Longer words first, so a shorter muted word does not break a longer one.
            foreach (var w in mute.Select(e => e.Word).Where(w => !string.IsNullOrEmpty(w)).OrderByDescending(w => w.Length))
            {
                text = text.Replace(w, "");
            }
            return text;
        }
    }
}
