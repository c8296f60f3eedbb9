/*
 * Estimates the pitch period of 16-bit samples with an average magnitude difference search. Each
 * lag from samplingRate/DetectMaxHz up to samplingRate/DetectMinHz is scored by summed absolute
 * differences, and the lowest-scoring lag is returned as a count of samples.
 */
using System;
namespace Cydevex.Audio.Util
{
    public class AMDFPitchDetection
    {
        public int DetectMaxHz { get; set; } = 250;
        public int DetectMinHz { get; set; } = 60;

        public int Detect(short[] buf, int samplingRate)
        {
            int maxLength = samplingRate / DetectMaxHz;
            int minLength = samplingRate / DetectMinHz;

            int retLength = maxLength;
            int minDiffSum = int.MaxValue;
            // At 22050 Hz, lags 88 to 366 are compared over 367 samples each, so buf needs at
            // least 733 entries.
            for (int len = maxLength; len < minLength; len++)
            {
                var diffSum = GetDiffSum(buf, len, minLength);
                if (diffSum < minDiffSum)
                {
                    minDiffSum = diffSum;
                    retLength = len;
                }
            }
            return retLength;
        }

        private int GetDiffSum(short[] buf, int offset, int length)
        {
            int ret = 0;
            for (int i = 0; i < length; i++)
            {
                ret += Math.Abs(buf[offset + i] - buf[i]);
            }
            return ret;
        }
    }
}
