/*
 * Plays one audio file in an endless loop through DirectSound output, exposing playback state and
 * volume as change-notifying properties for data binding. Open stops the output, releases the
 * previous stream, wraps a new reader in LoopStream and initializes the output with it. Play,
 * Pause and Stop then drive the output and copy its reported state back into PlaybackState.
 * Dispose stops and releases both the output and the current stream.
 */
using NAudio.Wave;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Cydevex.Audio
{
	public class LoopPlayer : INotifyPropertyChanged, IDisposable
	{
		private PlaybackState _PlaybackState;

		private object thislock = new object();

		private DirectSoundOut dout = new DirectSoundOut();

		private WaveStream stream;

		public PlaybackState PlaybackState
		{
			get { return _PlaybackState; }
			set
			{
				// Only a real change raises PropertyChanged, with the name "PlaybackState"
				// supplied by CallerMemberName.
				if(value != _PlaybackState)
				{
					_PlaybackState = value;
					RaisePropertyChanged();
				}
			}
		}

		public float Volume
		{
			get { return dout.Volume; }
			set
			{
				// Equal values raise no notification, so a binding that writes back the same
				// volume does not loop.
				if(Math.Abs(value - dout.Volume) >= float.Epsilon)
				{
					dout.Volume = value;
					RaisePropertyChanged();
				}
			}
		}

		public LoopPlayer()
		{
		}

		public void Open(string file)
		{
			// The output is stopped, and the previous file released, before Init attaches the new
			// looping stream.
			Stop();
			stream?.Dispose();

			stream = new LoopStream(new MediaFoundationReader(file));
			dout.Init(stream);
		}

		public void Pause()
		{
			dout.Pause();
			// The state is read back from the output, not assumed, so the property follows what
			// the device reports.
			PlaybackState = dout.PlaybackState;
		}

		public void Play()
		{
			dout.Play();
			PlaybackState = dout.PlaybackState;
		}

		public void Stop()
		{
			dout.Stop();
			PlaybackState = dout.PlaybackState;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Callers may omit name; the compiler passes the calling member's name.
		/// </summary>
		protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
		{
			if(PropertyChanged != null)
			{
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
			}
		}

		#region IDisposable Support

		private bool disposedValue = false;

		~LoopPlayer()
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
			// The flag makes repeated Dispose calls do nothing after the first.
			if(!disposedValue)
			{
				if(disposing)
				{
					dout.Stop();
					dout.Dispose();
					stream?.Dispose();
				}

				disposedValue = true;
			}
		}
		#endregion IDisposable Support
	}
}
