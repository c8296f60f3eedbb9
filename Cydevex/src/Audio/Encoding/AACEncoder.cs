/*
 * Encodes audio to AAC (.m4a) through Media Foundation. The constructor asks Media Foundation
 * which AAC bitrates exist for the target sample rate and channel count, and keeps those that
 * match a BitRate value. Save snaps the requested bitrate to the nearest available one, resamples
 * the input to the target format and writes the file.
 */
using System;
using System.Linq;
using NAudio.MediaFoundation;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace Cydevex.Audio.Encoding
{
    internal class AACEncoder : IEncoder
    {

        public string Extension { get; } = ".m4a";

        public AACEncoder(WaveFormat waveFormat)
        {
            this.waveFormat = waveFormat;
            this.supportedBitRates = MediaFoundationEncoder.GetEncodeBitrates(aac, waveFormat.SampleRate, waveFormat.Channels);
            // Field initializers such as bitrates run before this body, so the filter already has
            // its list.
            SupportedBitRates = supportedBitRates
                .Where(b => bitrates.Contains(b))
                .Cast<BitRate>()
                .ToArray();
        }
        private readonly WaveFormat waveFormat;
        private readonly int[] supportedBitRates;
        private readonly Guid aac = AudioSubtypes.MFAudioFormat_AAC;
        private readonly int[] bitrates = Enum.GetValues(typeof(BitRate))
                .OfType<BitRate>()
                .Select(b => b.GetValue())
                .ToArray();

        public BitRate[] SupportedBitRates { get; private set; }

        public void Save(IWaveProvider wave, string path, IEncodeSetting setting)
        {
            var bps = setting.AACBitRate.GetValue();
            // With 96000 and 128000 available and 112000 requested, both are 16000 away and First
            // keeps whichever comes earlier in the list.
            var min = supportedBitRates.Min(c => Math.Abs(c - bps));
            bps = supportedBitRates.First(c => Math.Abs(c - bps) == min);
            using (var enc = new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(aac, waveFormat, bps)))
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
