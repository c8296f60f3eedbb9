/*
 * Plays one clip at a time of raw 22.05 kHz 16-bit mono PCM through WASAPI, resampled to NAudio's
 * default format at volume 0.9, and raises AudioEnded when the output stops. Play stops any
 * current clip, then builds a new player and resampler chain. Play, Pause, Unpause and Stop all
 * share one lock. Stop unhooks the stopped handler before stopping, so stops made through Stop or
 * a new Play raise no AudioEnded.
 */
using NAudio.Wave;
using System;

namespace Cydevex.Audio
{
	public class VoicePlayer : IDisposable
	{
		public event EventHandler AudioEnded;

		/// <summary>
		/// With no player, as after Stop, this is default(PlaybackState).
		/// </summary>
		public PlaybackState State => player == null ? default : player.PlaybackState;

		public void Play(byte[] wavedata)
		{
			Stop();

			lock(thislock)
			{
				// 500 ms at 22050 Hz, 2 bytes per sample, is 22050 bytes; shorter clips are padded
				// with zero bytes, which are silence in 16-bit PCM.
				var bufferSize = wf.ConvertLatencyToByteSize(500);

				if(wavedata.Length < bufferSize)
				{
					Array.Resize(ref wavedata, bufferSize);
				}

				player = CreatePlayer();
				var source = CreateSource(wavedata);
				player.Init(source);
				player.Play();
			}
		}

		public void Pause()
		{
			lock(thislock)
			{
				// Pause and Unpause act only from the matching state, so calling them at other
				// times does nothing.
				if(player != null && player.PlaybackState == PlaybackState.Playing)
				{
					player.Pause();
				}
			}
		}

		public void Unpause()
		{
			lock(thislock)
			{
				if(player != null && player.PlaybackState == PlaybackState.Paused)
				{
					player.Play();
				}
			}
		}

		public void Stop()
		{
			lock(thislock)
			{
				if(player != null)
				{
					player.PlaybackStopped -= player_PlaybackStopped;
					player.Stop();
					player.Dispose();
					player = null;
					resampler?.Dispose();
					resampler = null;
				}
			}
		}

		#region Implementations

		private readonly object thislock = new object();

		private static readonly WaveFormat wf = new WaveFormat(22050, 16, 1);

		private IWavePlayer player = null;

		private MediaFoundationResampler resampler = null;

		private IWavePlayer CreatePlayer()
		{
			var r = new WasapiOut();
			r.PlaybackStopped += player_PlaybackStopped;
			return r;
		}

		private IWaveProvider CreateSource(byte[] wave)
		{
			var source = new RawSourceWaveStream(wave, 0, wave.Length, wf);
			// Converted to the NAudio default format, 44.1 kHz 16-bit stereo. Stop disposes the
			// resampler, which holds a Media Foundation transform.
			resampler = new MediaFoundationResampler(source, new WaveFormat());
			return new VolumeWaveProvider16(resampler) { Volume = 0.9f };
		}

		private void player_PlaybackStopped(object sender, StoppedEventArgs e)
		{
			AudioEnded?.Invoke(this, EventArgs.Empty);
		}
		#endregion Implementations

		#region IDisposable Support

		private bool disposedValue = false;    // 重複する呼び出しを検出するには

		~VoicePlayer()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if(!disposedValue)
			{
				if(disposing)
				{
					if(player != null)
					{
						// Stop releases player and resampler; it is skipped on the finalizer path.
						Stop();
					}
				}

				disposedValue = true;
			}
		}
		#endregion IDisposable Support
	}
}
