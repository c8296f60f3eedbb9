/*
 * Reads documents aloud by synthesizing speech chunk by chunk and playing each wave buffer on a
 * VoicePlayer. A PlaybackContextFactory builds the context that decides what to read: a file, the
 * text from the caret, a selection, a repeating selection or cells. PlaybackState tracks Unloaded,
 * Playing, Pause and Stop. The navigation methods move the context's file, chapter and position
 * cursors, and RestoreState then replays the new spot in whatever state was current. AudioEnded
 * asks the context to Continue, so StartPlay and AudioEnded form a loop until the context runs
 * out, and most public operations report errors through Trace.Assert and end in StopPlay.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Voices;
using Cydevex.Voices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;

namespace Cydevex.JukeDoX.Playback
{
	public class PlaybackService : IPlaybackService, INotifyPropertyChanged, IDisposable
	{
		#region プライベートメンバー

		private readonly DocumentManager doc;
		private readonly IVoiceService voice;
		private readonly Cydevex.Audio.VoicePlayer player;
		private readonly IViewerService view;
		private readonly PlaybackContextFactory factory;
		/// <summary>
		/// Starts as Unloaded with no context. StopPlay sets Stop, not Unloaded, and only
		/// OnFileRemoved returns the state to Unloaded.
		/// </summary>
		private PlaybackState _PlaybackState = PlaybackState.Unloaded;
		private bool _CanStartPlayback = false;
		/// <summary>
		/// Holds the document subscriptions made in the constructor, so that Dispose(true) ends
		/// them.
		/// </summary>
		private readonly CompositeDisposable trash = new CompositeDisposable();

		#endregion

		#region IDisposable Support

		private bool disposedValue = false;

		#endregion

		#region パブリック プロパティ

		public IPlaybackSetting Setting { get; private set; }

		public IPlaybackContext PlaybackContext { get; set; } = null;

		public PlaybackState PlaybackState { get => _PlaybackState; private set => SetField(ref this._PlaybackState, value); }

		/// <summary>
		/// Kept in step with DocumentManager.CurrentDocument by a subscription: true while a
		/// document is current.
		/// </summary>
		public bool CanStartPlayback { get => this._CanStartPlayback; set => SetField(ref this._CanStartPlayback, value); }

		#endregion

		#region パブリック イベント

		public event EventHandler<PlaybackPositionChangedEventArgs> PlaybackPositionChanged;

		#endregion

		#region パブリック メソッド

		public PlaybackService(
			IPlaybackSetting setting,
			DocumentManager docman,
			IVoiceService voice,
			IViewerService view)
		{
			Setting = setting;
			this.doc = docman;
			this.voice = voice;
			this.view = view;
			// The factory takes voice.Splitter here, so voice must already be non-null when the
			// service is built.
			this.factory = new PlaybackContextFactory(docman, voice.Splitter, setting);
			this.player = new Cydevex.Audio.VoicePlayer();
			this.player.AudioEnded += this.Player_AudioEnded;
			// Both subscriptions go into trash so they live exactly as long as the service.
			docman.FileList.ObserveRemoveChanged().Subscribe(r => this.OnFileRemoved(r)).AddTo(this.trash);
			docman.ObserveProperty(dm => dm.CurrentDocument).Subscribe(d => this.CanStartPlayback = d != null).AddTo(this.trash);
		}

		/// <summary>
		/// Reacts only when the removed file is the one the active context targets. It stops
		/// playback, drops the context and sets Unloaded after StopPlay has set Stop, so navigation
		/// methods, which dereference PlaybackContext, return early.
		/// </summary>
		private void OnFileRemoved(DocumentFile r)
		{
			if (this.PlaybackContext == null)
				return;
			if (r == null)
				return;

			if (this.PlaybackContext.TargetDocument == r)
			{
				this.StopPlay();
				this.PlaybackContext = null;
				this.PlaybackState = PlaybackState.Unloaded;
			}
		}

		#region Play

		/// <summary>
		/// Unloaded with no current document does nothing, and Playing is a no-op. Pause resumes
		/// the loaded audio without synthesizing again, while Stop, or Unloaded with a document,
		/// builds a fresh context from doc.CurrentFile.
		/// </summary>
		public void Play()
		{
			if (this.PlaybackState == PlaybackState.Unloaded)
			{
				if (this.doc.CurrentDocument == null)
					return;
			}
			else if (PlaybackState == PlaybackState.Playing)
				return;
			else if (this.PlaybackState == PlaybackState.Pause)
			{
				this.UnpausePlay();
				return;
			}

			this.PlayFile(this.doc.CurrentFile);
		}

		/// <summary>
		/// Each Play* method follows the same order: silence the old audio, run view.SyncDoc before
		/// the factory reads the document, replace the context, then start. If the factory throws,
		/// the previous context stays assigned and the state is Stop.
		/// </summary>
		public void PlayFile(DocumentFile file)
		{
			try
			{
				this.StopPlay();

				this.view.SyncDoc();
				this.PlaybackContext = this.factory.CreateFromFile(file);

				this.StartPlay();
			}
			catch (Exception e)
			{
				// Trace.Assert(false, ...) always fails, passing the message and the exception
				// text to the trace listeners before playback is stopped.
				Trace.Assert(false, "再生処理中にエラーが発生しました。" + Environment.NewLine + "再生処理を停止します。" ,  e.ToString());
				this.StopPlay();
			}
		}

		public void PlayFromCaret()
		{
			try
			{
				this.StopPlay();

				this.view.SyncDoc();
				this.PlaybackContext = this.factory.CreateFromCaret(this.doc.CurrentFile, this.view.GetCaret());

				this.StartPlay();
			}
			catch (Exception e)
			{
				Trace.Assert(false, "再生処理中にエラーが発生しました。" + Environment.NewLine + "再生処理を停止します。", e.ToString());
				this.StopPlay();
			}
		}

		public void PlaySelection()
		{
			try
			{
				this.StopPlay();

				this.view.SyncDoc();
				this.PlaybackContext = this.factory.CreateSelection(this.view.GetTextSelection());

				this.StartPlay();
			}
			catch (Exception e)
			{
				Trace.Assert(false,"再生処理中にエラーが発生しました。" + Environment.NewLine + "再生処理を停止します。", e.ToString());
				this.StopPlay();
			}
		}

		public void PlaySelectionRepeat()
		{
			try
			{
				this.StopPlay();

				this.view.SyncDoc();
				this.PlaybackContext = this.factory.CreateSelectionRepeat(this.view.GetTextSelection());

				this.StartPlay();
			}
			catch (Exception e)
			{
				Trace.Assert(false,  "再生処理中にエラーが発生しました。" + Environment.NewLine + "再生処理を停止します。", e.ToString());
				this.StopPlay();
			}
		}

		public void PlayCell()
		{
			try
			{
				this.StopPlay();

				this.view.SyncDoc();
				this.PlaybackContext = this.factory.CreateCells();

				this.StartPlay();
			}
			catch (Exception e)
			{
				Trace.Assert(false, "再生処理中にエラーが発生しました。" + Environment.NewLine + "再生処理を停止します。", e.ToString());
				this.StopPlay();
			}
		}

		/// <summary>
		/// Only Playing is paused. Pause, Stop and Unloaded are left as they are.
		/// </summary>
		public void Pause()
		{
			try
			{
				if (this.PlaybackState == PlaybackState.Unloaded)
					return;
				else if (this.PlaybackState == PlaybackState.Playing)
					this.PausePlay();
			}
			catch (Exception e)
			{
				Trace.Assert(false,  "再生処理中にエラーが発生しました。" + Environment.NewLine + "再生処理を停止します。", e.ToString());
				this.StopPlay();
			}
		}

		/// <summary>
		/// Leaves the state at Stop with the context kept, so navigation still moves the cursors,
		/// though RestoreState keeps them silent.
		/// </summary>
		public void Stop()
		{
			try
			{
				if (this.PlaybackState == PlaybackState.Unloaded)
					return;

				this.StopPlay();
			}
			catch (Exception e)
			{
				Trace.Assert(false, "再生処理中にエラーが発生しました。" + Environment.NewLine + "再生処理を停止します。", e.ToString());
				this.StopPlay();
			}
		}

		public void NextFile()
		{
			try
			{
				if (this.PlaybackState == PlaybackState.Unloaded)
					return;

				// On success the cursor is reset to the first chapter and position of the new
				// file. When there is no next file, playback stops.
				if(this.PlaybackContext.MoveNextFile(true))
				{
					this.PlaybackContext.MoveStartChapter();
					this.PlaybackContext.MoveStartPosition();
					this.RestoreState();
					return;
				}

				this.StopPlay();
			}
			catch(Exception e)
			{
				Trace.Assert(false,  "再生処理中にエラーが発生しました。" + Environment.NewLine + "再生処理を停止します。", e.ToString());
				this.StopPlay();
			}
		}

		public void NextChapter()
		{
			try
			{
				if (this.PlaybackState == PlaybackState.Unloaded)
					return;

				if (this.PlaybackContext.MoveNextChapter())
				{
					this.PlaybackContext.MoveStartPosition();
					this.RestoreState();
					return;
				}
				if (this.PlaybackContext.MoveNextFile(true))
				{
					this.PlaybackContext.MoveStartChapter();
					this.PlaybackContext.MoveStartPosition();
					this.RestoreState();
					return;
				}

				this.StopPlay();
			}
			catch(Exception e)
			{
				Trace.Assert(false,  "再生処理中にエラーが発生しました。" + Environment.NewLine + "再生処理を停止します。", e.ToString());
				this.StopPlay();
			}
		}

		/// <summary>
		/// Cascades from position to chapter to file. For example, at the last position of chapter
		/// 2 of 3, MoveNextPosition fails, MoveNextChapter succeeds and MoveStartPosition lands at
		/// the start of chapter 3. At the end of the last file it stops.
		/// </summary>
		public void NextPosition()
		{
			try
			{
				if (this.PlaybackState == PlaybackState.Unloaded)
					return;
				if (this.PlaybackContext.MoveNextPosition())
				{
					this.RestoreState();
					return;
				}
				if (this.PlaybackContext.MoveNextChapter())
				{
					this.PlaybackContext.MoveStartPosition();
					this.RestoreState();
					return;
				}
				if (this.PlaybackContext.MoveNextFile(true))
				{
					this.PlaybackContext.MoveStartChapter();
					this.PlaybackContext.MoveStartPosition();
					this.RestoreState();
					return;
				}

				this.StopPlay();
			}
			catch(Exception e)
			{
				Trace.Assert(false, "再生処理中にエラーが発生しました。" + Environment.NewLine + "再生処理を停止します。", e.ToString());
				this.StopPlay();
			}
		}

		/// <summary>
		/// Steps backward to the last position of the previous chapter, or to the last chapter and
		/// position of the previous file, unlike PrevChapter, which lands on starts.
		/// </summary>
		public void PrevPosition()
		{
			try
			{
				if (this.PlaybackState == PlaybackState.Unloaded)
					return;
				if (this.PlaybackContext.MovePrevPosition())
				{
					this.RestoreState();
					return;
				}
				if (this.PlaybackContext.MovePrevChapter())
				{
					this.PlaybackContext.MoveLastPosition();
					this.RestoreState();
					return;
				}
				if (this.PlaybackContext.MovePrevFile(true))
				{
					this.PlaybackContext.MoveLastChapter();
					this.PlaybackContext.MoveLastPosition();
					this.RestoreState();
					return;
				}

				this.StopPlay();
			}
			catch(Exception e)
			{
				Trace.Assert(false,  "再生処理中にエラーが発生しました。" + Environment.NewLine + "再生処理を停止します。", e.ToString());
				this.StopPlay();
			}
		}

		public void PrevChapter()
		{
			try
			{
				if (this.PlaybackState == PlaybackState.Unloaded)
					return;
				if (this.PlaybackContext.MovePrevChapter())
				{
					this.PlaybackContext.MoveStartPosition();
					this.RestoreState();
					return;
				}
				if (this.PlaybackContext.MovePrevFile(true))
				{
					this.PlaybackContext.MoveStartChapter();
					this.PlaybackContext.MoveStartPosition();
					this.RestoreState();
					return;
				}

				this.StopPlay();
			}
			catch(Exception e)
			{
				Trace.Assert(false,  "再生処理中にエラーが発生しました。" + Environment.NewLine + "再生処理を停止します。", e.ToString());
				this.StopPlay();
			}
		}

		public void PrevFile()
		{
			try
			{
				if (this.PlaybackState == PlaybackState.Unloaded)
					return;
				if (this.PlaybackContext.MovePrevFile(true))
				{
					this.PlaybackContext.MoveStartChapter();
					this.PlaybackContext.MoveStartPosition();
					this.RestoreState();
					return;
				}

				this.StopPlay();
			}
			catch(Exception e)
			{
				Trace.Assert(false,  "再生処理中にエラーが発生しました。" + Environment.NewLine + "再生処理を停止します。", e.ToString());
				this.StopPlay();
			}
		}

		#endregion

		#endregion
		#region プライベート メソッド

		/// <summary>
		/// Called by the player when a buffer finishes. If Continue returns true the next chunk is
		/// played in the current state, otherwise playback stops.
		/// </summary>
		private void Player_AudioEnded(object sender, EventArgs e)
		{
			try
			{
				if (this.PlaybackContext.Continue())
					this.RestoreState();
				else
					this.StopPlay();
			}
			catch (Exception ex)
			{
				Trace.Assert(false, "再生処理中にエラーが発生しました。" + Environment.NewLine + "再生処理を停止します。", ex.ToString());
				this.StopPlay();
			}
		}

		/// <summary>
		/// Replays the context's current position in the state held before a move. Pause starts and
		/// then pauses at once, so the new chunk is loaded and the position reported, yet stays
		/// silent. Stop and Unloaded only stop.
		/// </summary>
		private void RestoreState()
		{
			switch (this.PlaybackState)
			{
				case PlaybackState.Playing:
					this.StartPlay();
					break;
				case PlaybackState.Pause:
					this.StartPlay();
					this.PausePlay();
					break;

				case PlaybackState.Stop:
					this.StopPlay();
					break;
				case PlaybackState.Unloaded:
				default:
					this.StopPlay();
					break;
			}
		}

		private void StartPlay()
		{
			TextToRead ttr = this.PlaybackContext.GetTextToRead();
			// With nothing to read, this plays an empty buffer and stays in Playing instead of
			// synthesizing, and the position event carries null.
			if (ttr == null)
			{
				this.player.Stop();
				this.OnPlaybackPositionChanged(ttr);
				this.player.Play(new byte[0]);
				this.PlaybackState = PlaybackState.Playing;
				return;
			}

			// Blank or whitespace-only text is treated like a missing chunk, so nothing is sent to
			// the synthesizer.
			if (string.IsNullOrWhiteSpace(ttr.Text))
			{
				this.player.Stop();
				this.OnPlaybackPositionChanged(ttr);
				this.player.Play(new byte[0]);
				this.PlaybackState = PlaybackState.Playing;
				return;
			}

			if (ttr != null)
			{
				// The previous buffer is stopped before the position is reported and the new audio
				// is synthesized.
				this.player.Stop();

				this.OnPlaybackPositionChanged(ttr);

				VoiceSetting vs = this.voice.Setting;
				// Voice settings start from voice.Setting and are adjusted by ParseSetting, using
				// the context text gathered from the file start or from the chapter start
				// depending on ReadSettingContext.
				if (this.Setting.ReadSettingContext == ReadSettingContext.FromFileStart)
					vs = this.voice.ParseSetting(ttr.FromFileContext, vs);
				else
					vs = this.voice.ParseSetting(ttr.FromChapterContext, vs);
				SynthesizedData synthdata = this.voice.Synth(ttr.Text, ref vs);
				this.player.Play(synthdata.WaveBuffer);

				this.PlaybackState = PlaybackState.Playing;
			}
		}
		/// <summary>
		/// PausePlay and UnpausePlay only forward to the player and set the state, without checking
		/// it. Callers check the state first.
		/// </summary>
		private void PausePlay()
		{
			this.player.Pause();
			this.PlaybackState = PlaybackState.Pause;
		}

		private void UnpausePlay()
		{
			this.player.Unpause();
			this.PlaybackState = PlaybackState.Playing;
		}

		/// <summary>
		/// The position event is raised with null, which clears the reported position but leaves
		/// DocumentManager's current file and chapter untouched.
		/// </summary>
		private void StopPlay()
		{
			this.player.Stop();
			this.PlaybackState = PlaybackState.Stop;
			this.OnPlaybackPositionChanged(null);
		}

		protected virtual void OnPlaybackPositionChanged(TextToRead ttr)
		{
			// For a real chunk, DocumentManager's current files and chapter are set from the
			// context before the event is raised, so listeners see the document already moved.
			if (ttr != null)
			{
				this.doc.SetCurrentFiles(
					this.PlaybackContext.TargetDocument,
					this.PlaybackContext.TargetDocuments);
				this.doc.SetCurrentChapter(
					this.PlaybackContext.TargetChapter);
			}
			this.PlaybackPositionChanged?.Invoke(this, new PlaybackPositionChangedEventArgs(ttr));
		}

		#endregion


		#region INotifyPropertyChanged インターフェイスによるプロパティ変更通知
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Returns false and raises nothing when the value is unchanged. For example, StopPlay on
		/// an already stopped service raises no PropertyChanged. The name comes from the calling
		/// property through CallerMemberName.
		/// </summary>
		protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return false;
			field = value;

			this.RaisePropertyChanged(name);
			return true;
		}

		protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
		#endregion


		#region IDisposable Support

		/// <summary>
		/// The player is stopped and disposed and the document subscriptions ended, only on the
		/// explicit Dispose path.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					this.player.Stop();
					this.player.Dispose();
					this.trash.Dispose();
				}

				this.disposedValue = true;
			}
		}

		/// <summary>
		/// The finalizer runs with disposing false, which only marks the service disposed.
		/// </summary>
		~PlaybackService() {
			// このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
			Dispose(false);
		}

		// このコードは、破棄可能なパターンを正しく実装できるように追加されました。
		public void Dispose()
		{
			// このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
			this.Dispose(true);
			// Suppressing finalization after cleanup keeps the finalizer from running
			// Dispose(false) later.
			GC.SuppressFinalize(this);
		}
		#endregion IDisposable Support
	}
}
