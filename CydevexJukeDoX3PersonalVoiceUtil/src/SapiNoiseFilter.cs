/*
 * Low-pass filters 16-bit PCM audio in place. The byte buffer is reinterpreted as shorts, and each
 * sample is scaled to the -1 to 1 range. It then goes through one NAudio biquad filter and is
 * clamped and scaled back into the same buffer.
 */
using System;
using System.Runtime.InteropServices;
using NAudio.Dsp;

namespace Cydevex.JukeDoX3Personal.Voice.Utility
{
    public static class SapiNoiseFilter
    {
        public static void Apply16(byte[] wave)
        {
            Apply16LowPass(wave);
        }

        private static void Apply16LowPass(byte[] wave)
        {
            // Cast views the same memory as shorts in the machine's byte order without copying,
            // and a trailing odd byte belongs to no sample and stays unchanged.
            Span<byte> byteSpan = wave;
            var samples = MemoryMarshal.Cast<byte, short>(byteSpan);

            // サンプリングレート22.05kHz、カットオフ周波数6kHz、Q値0.3のローパスフィルターを作成。
            var biQuadFilter = BiQuadFilter.LowPassFilter(22050, 6000, 0.3f);

            // The filter carries state from sample to sample, so every short is treated as the
            // next sample of one channel; a new filter per call keeps state from leaking between
            // calls.
            for (var i = 0; i < samples.Length; i++)
            {
                // 2バイトの値を-1.0～1.0の値にして、filterに渡す
                float sample = ToSingle(samples[i]);
                // BiQuadFilterで抑制した値を再び16bitに変換して格納。
                samples[i] = ToShort(biQuadFilter.Transform(sample));
            }
        }

        /// <summary>
        /// Clamps to -1..1, then scales positives by 32767 and negatives by 32768, so -1 maps to
        /// -32768; Convert rounds halves to even, so 0.5 gives 16383.5, stored as 16384.
        /// </summary>
        private static short ToShort(float d)
        {
            if (d > 1f)
            {
                d = 1f;
            }

            if (d < -1f)
            {
                d = -1f;
            }

            if (d > 0f)
            {
                return Convert.ToInt16(short.MaxValue * d);
            }

            if (d < 0f)
            {
                return Convert.ToInt16(-(short.MinValue * d));
            }

            return 0;
        }

        /// <summary>
        /// Double-precision twin of the float overload, with the same clamping and per-sign
        /// scaling.
        /// </summary>
        private static short ToShort(double d)
        {
            if (d > 1d)
            {
                d = 1d;
            }

            if (d < -1d)
            {
                d = -1d;
            }

            if (d > 0d)
            {
                return Convert.ToInt16(short.MaxValue * d);
            }

            if (d < 0d)
            {
                return Convert.ToInt16(-(short.MinValue * d));
            }

            return 0;
        }

        /// <summary>
        /// Inverse of ToShort: each sign has its own divisor, so 32767 becomes 1.0 and -32768
        /// becomes exactly -1.0.
        /// </summary>
        private static float ToSingle(short s)
        {
            float val = Convert.ToSingle(s);
            
            if (val > 0f)
            {
                return val / short.MaxValue;
            }

            if (val < 0f)
            {
                return -(val / short.MinValue);
            }

            return 0;
        }

        /// <summary>
        /// Double-precision twin of ToSingle with the same per-sign divisors.
        /// </summary>
        private static double ToDouble(short s)
        {
            double val = Convert.ToDouble(s);

            if (val > 0d)
            {
                return val / short.MaxValue;
            }

            if (val < 0d)
            {
                return -(val / short.MinValue);
            }

            return 0;
        }
    }
}
