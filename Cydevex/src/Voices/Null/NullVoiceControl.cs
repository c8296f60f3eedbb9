using System;

namespace Cydevex.Voices.Null
{
    /// <summary>
    /// Silence for pause tags, in the common PCM format (22050 Hz, 16-bit, mono).
    /// </summary>
    public class NullVoiceControl
    {
        public SynthesizedData GetNullData(TimeSpan span)
        {
            return new SynthesizedData
            {
                OriginalString = "",
                WaveBuffer = new byte[(int)(span.TotalSeconds * 22050) * 2],
            };
        }
    }
}
