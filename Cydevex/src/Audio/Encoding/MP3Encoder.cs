/*
 * Encodes audio to .mp3 through Media Foundation, in the same way as the AAC encoder. It keeps
 * only the Media Foundation MP3 bitrates that match a BitRate value, picks the one nearest the
 * setting, resamples the input to the target format and writes the file.
 */
using System;
using System.Linq;
using NAudio.MediaFoundation;
using NAudio.Wave;

namespace Cydevex.Audio.Encoding
{
    internal class MP3Encoder : IEncoder
    {
        public string Extension { get; } = ".mp3";

        public MP3Encoder(WaveFormat waveFormat)
        {
            this.waveFormat = waveFormat;
            this.supportedBitRates = MediaFoundationEncoder.GetEncodeBitrates(mp3, waveFormat.SampleRate, waveFormat.Channels);
            SupportedBitRates = supportedBitRates
                .Where(b => bitrates.Contains(b))
                .Cast<BitRate>()
                .ToArray();
        }
        
        private readonly WaveFormat waveFormat;
        private readonly int[] supportedBitRates;
        private readonly Guid mp3 = AudioSubtypes.MFAudioFormat_MP3;
        private readonly int[] bitrates = Enum.GetValues(typeof(BitRate))
                .OfType<BitRate>()
                .Select(b => b.GetValue())
                .ToArray();

        public BitRate[] SupportedBitRates { get; private set; }

        public void Save(IWaveProvider wave, string path, IEncodeSetting setting)
        {
            var bps = setting.MP3BitRate.GetValue();
            // Min throws InvalidOperationException if Media Foundation reported no bitrates;
            // VoiceEncoder discards an encoder whose filtered list is empty, which covers that
            // case.
            var min = supportedBitRates.Min(c => Math.Abs(c - bps));
            bps = supportedBitRates.First(c => Math.Abs(c - bps) == min);
            using (var enc = new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(mp3, waveFormat, bps)))
            using (var resamp = new MediaFoundationResampler(wave, waveFormat)
            {
                ResamplerQuality = 60
            })
            {
                enc.Encode(path, resamp);
            }
        }
    }
}
