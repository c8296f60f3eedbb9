using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using Cydevex.Voices.SAPI.Tags;
using Cydevex.Voices.Tags;

namespace Cydevex.Voices.MS
{
    /// <summary>
    /// What both Microsoft engines share: the voice list, the SVS/SVV pieces and the SSML that
    /// carries the pitch. An engine whose runtime is not installed has no voices. Engine holds the
    /// engine's synthesizer, typed loosely so this class loads where that runtime is missing.
    /// </summary>
    abstract class MSVoiceSynth : IMSVoiceSynth
    {
        // SAPIPitch 1～5
        private static readonly string[] pitches = { "x-low", "low", "medium", "high", "x-high" };
        private readonly TagSplitter splitter;

        protected MSVoiceSynth(VoiceTags tags)
        {
            splitter = new TagSplitter(tags.SVS, tags.SVV);
            try
            {
                Voices = LoadVoices();
            }
            catch (FileNotFoundException)
            {
                Voices = new IMSVoice[0];
            }
        }

        protected IDisposable Engine { get; set; }

        public IMSVoice[] Voices { get; }

        public bool Supports(VoiceLanguage c)
        {
            return Voices.Any(v => v.Language.Equals(c));
        }

        /// <summary>
        /// Rate and volume start from the setting, and each SVS/SVV piece changes them for the text
        /// after it.
        /// </summary>
        public SynthesizedData Synth(string taggedText, IMSVoice voice, IMSVoiceSetting setting)
        {
            var rate = setting.SAPISpeed;
            var volume = setting.SAPIVolume;
            var pitch = pitches[Math.Min(Math.Max(setting.SAPIPitch, 1), 5) - 1];
            var pieces = new List<(int Rate, int Volume, string Ssml)>();
            foreach (var p in splitter.Split(taggedText))
            {
                rate = p.Rate ?? rate;
                volume = p.Volume ?? volume;
                if (p.Text != null)
                {
                    pieces.Add((rate, volume,
                        "<speak version=\"1.0\" xmlns=\"http://www.w3.org/2001/10/synthesis\" xml:lang=\"" + voice.Culture.Name + "\">" +
                        "<prosody pitch=\"" + pitch + "\">" + SecurityElement.Escape(p.Text) + "</prosody></speak>"));
                }
            }
            using (var ms = new MemoryStream())
            {
                if (pieces.Count > 0)
                {
                    lock (Engine)
                    {
                        Speak(ms, voice.IDName, pieces);
                    }
                }
                return new SynthesizedData { OriginalString = taggedText, WaveBuffer = ms.ToArray() };
            }
        }

        /// <summary>
        /// Creates Engine and lists its voices.
        /// </summary>
        protected abstract IMSVoice[] LoadVoices();

        /// <summary>
        /// Writes each piece's SSML, at its rate and volume, to output as PCM 22050 Hz, 16-bit, mono.
        /// </summary>
        protected abstract void Speak(Stream output, string voiceName, IEnumerable<(int Rate, int Volume, string Ssml)> pieces);

        public void Dispose()
        {
            Engine?.Dispose();
        }
    }
}
