/*
 * Changes the playback speed of 16-bit samples without changing their pitch, by working on a
 * sliding window of two longest pitch periods. Stretch fills the window, then loops: AMDF pitch
 * detection finds the period, CalcOverlap cross-fades one period to repeat it (expand) or drop it
 * (compress), and PointerOperate copies lcp samples straight to output while refilling the window.
 * The shared offsets, error accumulator and rest carry state between these steps; a reader that
 * runs out of source sets rest to the negative shortfall and ends the loop, and Flush writes what
 * remains.
 */
using System;
using System.Linq;

namespace Cydevex.Audio.Util
{
	public class PicolaTimeStretcher : IDisposable
	{
		public readonly int pitchMinHz = 60;

		public readonly int pitchMaxHz = 250;

		public readonly int pitchMinIndex;

		public readonly int pitchMaxIndex;

		public readonly int total;


		private readonly float fastRatio;

		private readonly double reverseRatio;

		private readonly int lengthRatio;

		private readonly double compRate;

		private readonly int samplerate;

		private readonly AMDFPitchDetection pd;

		private readonly short[] source;

		private readonly short[] output;

		private readonly short[] temp;

		private double err = 0;

		private int srcOffset = 0;

		private int outOffset = 0;

		private int processedCount = 0;

		private int rest;

		public PicolaTimeStretcher(byte[] wave, float fastRatio, int samplingRate)
		{
			this.samplerate = samplingRate;

			// At 22050 Hz: pitchMinIndex = 88, pitchMaxIndex = 367, so the window total is 734
			// samples.
			pitchMinIndex = samplingRate / pitchMaxHz;
			pitchMaxIndex = samplingRate / pitchMinHz;
			total = pitchMaxIndex * 2;

			this.fastRatio = fastRatio;
			this.reverseRatio = 1.0 / fastRatio;
			// Sizes the output for the longest possible result; fastRatio 0.5 gives ceil(2) + 1 =
			// 3 times the source length.
			lengthRatio = (int)(Math.Ceiling(reverseRatio) + 1);
			compRate = CalcCompRate(reverseRatio);

			pd = new AMDFPitchDetection { DetectMinHz = pitchMinHz, DetectMaxHz = pitchMaxHz };

			// An odd byte count rounds up to one extra sample.
			source = new short[(int)Math.Ceiling(wave.Length / 2.0)];
			Buffer.BlockCopy(wave, 0, source, 0, wave.Length);

			output = new short[source.Length * lengthRatio];
			temp = new short[total];
		}

		private static double CalcCompRate(double reverseRatio)
		{
			if(reverseRatio <= 0.0)
			{
				return 0;
			}

			// Ratios within 0.1 of 1 give 0, which makes Stretch return the input unchanged.
			if(Math.Abs(reverseRatio - 1.0) < 0.1)
			{
				return 0;
			}

			if(reverseRatio > 1.0)
			{
				// Expansion: reverseRatio 2 (fastRatio 0.5) gives 1/(2 − 1) = 1, one period copied
				// per period repeated.
				return 1.0 / (reverseRatio - 1.0);
			}

			if(reverseRatio > 0.0)
			{
				// Compression: reverseRatio 0.667 (fastRatio 1.5) gives 0.667/0.333 = 2, two
				// periods copied per period dropped.
				return reverseRatio / (1.0 - reverseRatio);
			}

			return 0;
		}

		private bool IsExpand => reverseRatio - 1.0 > 0.0;

		public byte[] Stretch()
		{
			if(Math.Abs(compRate) < double.Epsilon)
			{
				return source.SelectMany(BitConverter.GetBytes).ToArray();
			}

			var store = ReadData(source, srcOffset, temp, total);
			srcOffset += store;
			rest = total - store;

			while(rest == 0)
			{
				// Short-circuit order matters: PointerOperate runs only if CalcOverlap has not hit
				// the end of the source.
				var pitch = pd.Detect(temp, samplerate);
				var lcp = GetLcp(pitch);

				if(CalcOverlap(pitch) || PointerOperate(lcp))
				{
					break;
				}
			}

			Flush();

			// Only processedCount samples are real output; BitConverter uses machine byte order,
			// matching BlockCopy on input.
			return output.Take(processedCount).SelectMany(BitConverter.GetBytes).ToArray();
		}

		private bool CalcOverlap(int pitch)
		{
			if(IsExpand)
			{
				var store = WriteData(output, outOffset, temp, pitch);
				outOffset += store;
				processedCount += store;
				// The first period becomes a fade from the second period into the first, so the
				// next copy repeats one period.
				OverlapAdd(pitch, temp, pitch, 0);
			}
			else
			{
				// The second period becomes a fade from the first into the second; shifting down
				// by pitch then drops one period.
				OverlapAdd(pitch, temp, 0, pitch);

				var shiftLength = total - pitch;
				for(int i = 0; i < shiftLength; i++)
				{
					temp[i] = temp[i + pitch];
				}

				var store = ReadData(source, srcOffset, temp, shiftLength, pitch);
				srcOffset += store;
				if(pitch != store)
				{
					// Negative shortfall, e.g. 30 of 100 read gives −70.
					rest = store - pitch;
					return true;
				}
			}

			return false;
		}

		private bool PointerOperate(int lcp)
		{
			var read = 0;
			var written = 0;
			rest = 0;
			var wlcp = lcp;

			// Whole windows go straight to output while the copy length covers one, each refilled
			// from source.
			while(wlcp >= total)
			{
				var stored = WriteData(output, outOffset, temp, total);
				outOffset += stored;
				processedCount += stored;
				var loaded = ReadData(source, srcOffset, temp, total);
				srcOffset += loaded;
				read += loaded;
				written += stored;
				if(loaded != total)
				{
					rest = loaded - total;
					return true;
				}
				wlcp -= total;
			}

			if(rest == 0)
			{
				WriteData(output, outOffset, temp, wlcp);
				outOffset += wlcp;
				processedCount += wlcp;
				var shiftLength = total - wlcp;
				for(int i = 0; i < shiftLength; i++)
				{
					temp[i] = temp[i + wlcp];
				}
				var loaded = ReadData(source, srcOffset, temp, shiftLength, wlcp);
				srcOffset += loaded;
				if(loaded != wlcp)
				{
					rest = loaded - wlcp;
					return true;
				}
			}

			return false;
		}

		private void Flush()
		{
			// With rest as the negative shortfall, total + rest is the number of valid samples
			// left in temp; e.g. 100 of 734 loaded leaves 100.
			rest += total;
			if(rest > 0)
			{
				WriteData(output, outOffset, temp, rest);
				processedCount += rest;
			}
		}

		private static int ReadData(short[] source, int offset, short[] dest, int length)
		{
			var remaining = source.Length - offset;
			var destLength = dest.Length;

			var store = Math.Min(length, remaining);
			store = Math.Min(store, destLength);
			Array.Copy(source, offset, dest, 0, store);
			return store;
		}

		private static int ReadData(short[] source, int srcOffset, short[] dest, int destOffset, int length)
		{
			var remaining = source.Length - srcOffset;
			var destLength = dest.Length;

			var store = Math.Min(length, remaining);
			store = Math.Min(store, destLength);
			Array.Copy(source, srcOffset, dest, destOffset, store);
			return store;
		}

		private static int WriteData(short[] to, int writeStart, short[] from, int length)
		{
			var store = Math.Min(length, to.Length - writeStart - length);
			Array.Copy(from.Take(store).ToArray(), 0, to, writeStart, store);
			return store;
		}

		private int GetLcp(int p)
		{
			var calced = p * compRate;
			var converted = (int)calced;

			// The truncation error accumulates so lengths average p × compRate; with 30.3 twice,
			// err reaches −0.6 and 31 is returned, leaving err 0.4.
			err += converted - calced;
			if(err >= 0.5)
			{
				err -= 1.0;
				return converted - 1;
			}
			else if(err <= -0.5)
			{
				err += 1.0;
				return converted + 1;
			}

			return converted;
		}

		private static void OverlapAdd(int tp, short[] temp, int srcIndex, int destIndex)
		{
			// Linear cross-fade over tp samples; for tp 4 the weights of the destination are 0,
			// 0.25, 0.5, 0.75, written in place.
			var delta = 1.0 / tp;
			for(int i = 0; i < tp; i++)
			{
				var r = delta * i;

				var x = temp[srcIndex + i] * (1 - r);
				var y = temp[destIndex + i] * r;

				temp[destIndex + i] = (short)(x + y);
			}
		}

		#region IDisposable Support

		private bool disposedValue = false;    // 重複する呼び出しを検出するには

		protected virtual void Dispose(bool disposing)
		{
			if(!disposedValue)
			{
				disposedValue = true;
			}
		}

		// このコードは、破棄可能なパターンを正しく実装できるように追加されました。
		public void Dispose()
		{
			// このコードを変更しないでください。クリーンアップコードを上の Dispose(bool disposing) 内に記述します。
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~PicolaTimeStretcher()
		{
			Dispose(false);
		}
		#endregion IDisposable Support
	}
}
