/*
 * Computes the playing time of raw PCM bytes by wrapping them in a stream of the given format and
 * reading its TotalTime.
 */
using NAudio.Wave;
using System;
namespace Cydevex.Audio.Util
{
    public static class WaveInfo
    {
        public static TimeSpan GetTotalTime(byte[] waveData, int sampleRate, int bitDepth, int channel)
        {
            var wf = new WaveFormat(sampleRate, bitDepth, channel);
            using (var waveStream = new RawSourceWaveStream(waveData, 0, waveData.Length, wf))
            {
                return waveStream.TotalTime;
            }
        }
    }
}
