/*
 * Synthesizes speech through the Microsoft.Speech SpeechSynthesizer. LoadVoices creates the
 * synthesizer, stores it in Engine, and lists the installed voices with their vendor. Speak casts
 * Engine back, so LoadVoices must run first. Each piece is spoken at its own rate and volume into
 * the given stream as 22050 Hz, 16-bit mono.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Speech.AudioFormat;
using Microsoft.Speech.Synthesis;
using Cydevex.Voices.Tags;

namespace Cydevex.Voices.MS
{
    /// <summary>
    /// The Speech Platform through Microsoft.Speech (a stand-in in stubs/ where the SDK is missing).
    /// </summary>
    class MSSPVoiceSynth : MSVoiceSynth
    {
        public MSSPVoiceSynth(VoiceTags tags) : base(tags)
        {
        }

        protected override IMSVoice[] LoadVoices()
        {
            var s = new SpeechSynthesizer();
            Engine = s;
            // The vendor comes from the voice's AdditionalInfo and is null when that key is
            // absent.
            return s.GetInstalledVoices().Select(v => v.VoiceInfo)
                .Select(i => new MSVoice(MSVoiceType.MSSP, i.Name, i.Culture, i.AdditionalInfo.TryGetValue("Vendor", out var vendor) ? vendor : null))
                .ToArray();
        }

        protected override void Speak(Stream output, string voiceName, IEnumerable<(int Rate, int Volume, string Ssml)> pieces)
        {
            var s = (SpeechSynthesizer)Engine;
            s.SelectVoice(voiceName);
            s.SetOutputToAudioStream(output, new SpeechAudioFormatInfo(22050, AudioBitsPerSample.Sixteen, AudioChannel.Mono));
            foreach (var p in pieces)
            {
                s.Rate = p.Rate;
                s.Volume = p.Volume;
                s.SpeakSsml(p.Ssml);
            }
            // The output is switched to null after the last piece, so the synthesizer no longer
            // refers to the caller's stream.
            s.SetOutputToNull();
        }
    }
}
