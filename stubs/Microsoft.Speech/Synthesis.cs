// Stand-in for Microsoft.Speech.dll (Speech Platform SDK 11), which no package registry serves.
// It has only the members Cydevex's Speech Platform synth calls: two installed voices (ja-JP and
// en-US), voice selection, rate, volume, output to an audio stream or to nothing, and SpeakSsml.
// The sound is a tone per character computed from the text, the voice, the SSML pitch and the
// settings.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Speech.AudioFormat;

namespace Microsoft.Speech.AudioFormat
{
    public enum AudioBitsPerSample { Sixteen = 16 }

    public enum AudioChannel { Mono = 1 }

    /// <summary>
    /// The synth asks for 16-bit mono only, so only the sample rate varies.
    /// </summary>
    public class SpeechAudioFormatInfo
    {
        public SpeechAudioFormatInfo(int samplesPerSecond, AudioBitsPerSample bitsPerSample, AudioChannel channel)
        {
            SamplesPerSecond = samplesPerSecond;
        }

        public int SamplesPerSecond { get; }
    }
}

namespace Microsoft.Speech.Synthesis
{
    public class VoiceInfo
    {
        internal VoiceInfo(string name, string culture, double baseFrequency)
        {
            Name = name;
            Culture = new CultureInfo(culture);
            AdditionalInfo = new Dictionary<string, string> { { "Vendor", "Microsoft" } };
            BaseFrequency = baseFrequency;
        }

        public string Name { get; }
        public CultureInfo Culture { get; }
        public IDictionary<string, string> AdditionalInfo { get; }
        internal double BaseFrequency { get; }
    }

    public class InstalledVoice
    {
        internal InstalledVoice(VoiceInfo info) { VoiceInfo = info; }

        public VoiceInfo VoiceInfo { get; }
    }

    public class SpeechSynthesizer : IDisposable
    {
        private static readonly ReadOnlyCollection<InstalledVoice> installed = new ReadOnlyCollection<InstalledVoice>(new[]
        {
            new InstalledVoice(new VoiceInfo("Stand-in Speech Platform Voice (ja-JP)", "ja-JP", 220)),
            new InstalledVoice(new VoiceInfo("Stand-in Speech Platform Voice (en-US)", "en-US", 140)),
        });
        private static readonly string[] pitches = { "x-low", "low", "medium", "high", "x-high" };

        private VoiceInfo voice = installed[0].VoiceInfo;
        private Stream output = Stream.Null;
        private SpeechAudioFormatInfo format = new SpeechAudioFormatInfo(22050, AudioBitsPerSample.Sixteen, AudioChannel.Mono);

        /// <summary>
        /// -10..10: each step makes the speech about 12% faster.
        /// </summary>
        public int Rate { get; set; }

        /// <summary>
        /// 0..100
        /// </summary>
        public int Volume { get; set; } = 100;

        public ReadOnlyCollection<InstalledVoice> GetInstalledVoices() => installed;

        public void SelectVoice(string name)
        {
            voice = installed.Select(v => v.VoiceInfo).FirstOrDefault(v => v.Name == name)
                ?? throw new ArgumentException("Cannot set voice. No matching voice is installed or the voice was disabled.", nameof(name));
        }

        public void SetOutputToAudioStream(Stream audioDestination, SpeechAudioFormatInfo formatInfo)
        {
            output = audioDestination;
            format = formatInfo;
        }

        public void SetOutputToNull()
        {
            output = Stream.Null;
        }

        /// <summary>
        /// Every character gets 90 ms (at rate 0); letters sound at the voice's frequency raised
        /// by the prosody pitch (x-low..x-high) and shifted by the character code, other
        /// characters are silent.
        /// </summary>
        public void SpeakSsml(string textToSpeak)
        {
            var doc = XDocument.Parse(textToSpeak);
            int perChar = (int)(format.SamplesPerSecond * 0.09 / Math.Pow(1.12, Rate));
            double amplitude = Volume / 100.0 * 0.3;
            foreach (var node in doc.DescendantNodes().OfType<XText>())
            {
                var pitch = node.Ancestors().Select(a => (string)a.Attribute("pitch")).FirstOrDefault(p => p != null);
                int step = Array.IndexOf(pitches, pitch);
                step = (step < 0 ? 2 : step) - 2;
                foreach (char c in node.Value)
                {
                    double f = char.IsLetterOrDigit(c) ? voice.BaseFrequency * Math.Pow(1.1, step + c % 5) : 0;
                    for (int i = 0; i < perChar; i++)
                    {
                        WriteSample(amplitude * Math.Sin(2 * Math.PI * f * i / format.SamplesPerSecond));
                    }
                }
            }
        }

        private void WriteSample(double v)
        {
            short s = (short)(v * short.MaxValue);
            output.WriteByte((byte)s);
            output.WriteByte((byte)(s >> 8));
        }

        public void Dispose()
        {
            SetOutputToNull();
        }
    }
}
