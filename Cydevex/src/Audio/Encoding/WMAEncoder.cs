/*
 * Encodes wave audio to WMA through Media Foundation at the bit rate the settings ask for, moved
 * to a rate the encoder actually offers for this sample rate and channel count. The constructor
 * asks the encoder for its rates once and publishes only those that, rounded down to hundreds,
 * equal a BitRate value. Save then picks the raw rate nearest to the requested one and resamples
 * the input to the constructor's format while encoding.
 */
using System;
using System.Linq;
using System.Text;
using NAudio.Wave;
using NAudio.MediaFoundation;

namespace Cydevex.Audio.Encoding
{
    class WMAEncoder: IEncoder
    {
        readonly WaveFormat waveFormat;
        readonly int[] supportedBitRates;
        readonly Guid wma = AudioSubtypes.MFAudioFormat_WMAudioV8;
        /// <summary>
        /// Values that GetValue returns for each BitRate member, used to filter the encoder's
        /// rounded rates.
        /// </summary>
        readonly int[] bitrates = Enum.GetValues(typeof(BitRate)).OfType<BitRate>().Select(b => b.GetValue()).ToArray();
        public WMAEncoder(WaveFormat waveFormat)
        {
            this.waveFormat = waveFormat;
            // Kept unrounded; Save chooses among these exact values, not among the rounded list.
            this.supportedBitRates = MediaFoundationEncoder.GetEncodeBitrates(wma, waveFormat.SampleRate, waveFormat.Channels);
            // Integer division truncates, e.g. 128_040 becomes 128_000 and 96_000 stays; Distinct
            // drops rates that collapse onto the same hundred.
            var rounded = supportedBitRates.Select(i => (i / 100) * 100).Distinct().ToArray();
            // Only rounded rates that equal a BitRate value survive, so a rate with no matching
            // enum member is never offered.
            SupportedBitRates = rounded.Where(b => bitrates.Contains(b)).Cast<BitRate>().ToArray();
        }
        public string Extension { get; } = ".wma";
        public BitRate[] SupportedBitRates { get; private set; }

        public void Save(IWaveProvider wave, string path, IEncodeSetting setting)
        {
            var bps = setting.WMABitRate.GetValue();
            // Distance to the nearest raw rate; an empty rate list makes Min throw
            // InvalidOperationException. Example: asking 160_000 from {128_040, 192_080} gives
            // distances 31_960 and 32_080, so 128_040 is chosen; on equal distances First keeps
            // the earlier rate.
            var min = supportedBitRates.Min(c => Math.Abs(c - bps));
            bps = supportedBitRates.First(c => Math.Abs(c - bps) == min);
            // Both objects are disposed once Encode returns; the resampler converts the incoming
            // wave to waveFormat, the format the encoder's media type was selected for.
            using (var encoder = new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(wma, waveFormat, bps)))
            using (var rsmp = new MediaFoundationResampler(wave, waveFormat) { ResamplerQuality = 60 })
                encoder.Encode(path, rsmp);
        }
    }
}
