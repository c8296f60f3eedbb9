/*
 * Feeds a synthetic sine tone to the pitch detector and to the PICOLA time stretcher.
 */
using System;
using Cydevex.Audio.Util;
using Xunit;

namespace JukeDoX.Tests
{
    public class AudioUtilTest
    {
        /// <summary>
        /// Builds 16-bit samples at 22050 Hz with amplitude 8000, well inside the short range.
        /// </summary>
        private static short[] Tone(double hz, int samples)
        {
            var s = new short[samples];
            for (int i = 0; i < samples; i++)
            {
                s[i] = (short)(8000 * Math.Sin(2 * Math.PI * hz * i / 22050));
            }
            return s;
        }

        [Fact]
        public void AmdfFindsThePeriod()
        {
            // 22050 / 150 = 147 samples per period, and one sample either side is accepted; 800
            // samples hold about five periods.
            Assert.InRange(new AMDFPitchDetection().Detect(Tone(150, 800), 22050), 146, 148);
        }

        [Fact]
        public void PicolaChangesLength()
        {
            // One second of 16-bit mono audio is 44100 bytes; rate 2 should about halve it, so
            // 19845 to 24255 bytes pass.
            var wave = new byte[22050 * 2];
            Buffer.BlockCopy(Tone(150, 22050), 0, wave, 0, wave.Length);
            using (var p = new PicolaTimeStretcher(wave, 2f, 22050))
            {
                Assert.InRange(p.Stretch().Length, wave.Length * 0.45, wave.Length * 0.55);
            }
        }
    }
}
