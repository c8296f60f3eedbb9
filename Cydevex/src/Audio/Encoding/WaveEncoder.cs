/*
 * Writes audio as an uncompressed .wav file. Every BitRate value is reported as supported, and
 * Save writes the provider in its own format, with no resampling to the constructor's format.
 */
using System;
using System.Linq;
using NAudio.Wave;

namespace Cydevex.Audio.Encoding
{
    internal class WaveEncoder : IEncoder
    {
        public string Extension { get; } = ".wav";

        public WaveEncoder(WaveFormat waveFormat)
        {
            this.waveFormat = waveFormat;
            this.SupportedBitRates = Enum.GetValues(typeof(BitRate))
                .OfType<BitRate>()
                .ToArray();
        }
        private readonly WaveFormat waveFormat;
        public BitRate[] SupportedBitRates { get; private set; }

        public void Save(IWaveProvider wave, string path, IEncodeSetting setting)
        {
            WaveFileWriter.CreateWaveFile(path, wave);
        }
    }
}
