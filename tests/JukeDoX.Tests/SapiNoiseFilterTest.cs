/*
 * Checks that SapiNoiseFilter.Apply16 filters a 16-bit buffer in place as a low-pass filter. A 10
 * kHz tone must lose over 70% of its RMS, while a 500 Hz tone must stay within 20% of its level.
 */
using System;
using Cydevex.JukeDoX3Personal.Voice.Utility;
using Xunit;

namespace JukeDoX.Tests
{
    public class SapiNoiseFilterTest
    {
        /// <summary>
        /// Builds a tenth of a second of a sine sampled 22050 times a second as little-endian
        /// 16-bit samples: 22050 * 2 / 10 = 4410 bytes, or 2205 samples. The amplitude of 10000
        /// stays within the range of short.
        /// </summary>
        private static byte[] Tone(double hz)
        {
            var wave = new byte[22050 * 2 / 10];
            for (int i = 0; i < wave.Length / 2; i++)
            {
                var s = (short)(10000 * Math.Sin(2 * Math.PI * hz * i / 22050));
                wave[i * 2] = (byte)s;
                wave[i * 2 + 1] = (byte)(s >> 8);
            }
            return wave;
        }

        private static double Rms(byte[] wave)
        {
            double sum = 0;
            // measured past the start-up transient
            for (int i = 200; i < wave.Length / 2; i++)
            {
                double s = BitConverter.ToInt16(wave, i * 2);
                sum += s * s;
            }
            // Divides by the 2005 samples actually summed, after skipping the first 200.
            return Math.Sqrt(sum / (wave.Length / 2 - 200));
        }

        [Fact]
        public void Apply16CutsHighToneAndKeepsLowTone()
        {
            var high = Tone(10000);
            var low = Tone(500);
            var highBefore = Rms(high);
            var lowBefore = Rms(low);

            SapiNoiseFilter.Apply16(high);
            SapiNoiseFilter.Apply16(low);

            Assert.True(Rms(high) < highBefore * 0.3);
            Assert.InRange(Rms(low), lowBefore * 0.8, lowBefore * 1.2);
        }
    }
}
