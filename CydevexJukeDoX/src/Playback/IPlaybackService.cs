using System;
using System.ComponentModel;

using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Playback
{
    /// <summary>
    /// Playback commands for the UI; as INotifyPropertyChanged it can tell bound views when state
    /// changes.
    /// </summary>
    public interface IPlaybackService : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when the reading position moves during playback.
        /// </summary>
        event EventHandler<PlaybackPositionChangedEventArgs> PlaybackPositionChanged;        

        /// <summary>
        /// Shuffle, repeat, table and read-start options used by playback.
        /// </summary>
        IPlaybackSetting Setting { get; }

        /// <summary>
        /// 再生状態を取得
        /// </summary>
        PlaybackState PlaybackState { get; }

        /// <summary>
        /// 再生開始できるか？
        /// </summary>
        bool CanStartPlayback { get; }

        /// <summary>
        /// 現在の位置から再生
        /// </summary>
        void Play();

        /// <summary>
        /// キャレット位置から再生
        /// </summary>
        void PlayFromCaret();

        /// <summary>
        /// ファイルから再生する
        /// </summary>
        void PlayFile(DocumentFile file);

        /// <summary>
        /// 選択区間を再生
        /// </summary>
        void PlaySelection();

        /// <summary>
        /// 選択区間を繰り返し再生
        /// </summary>
        void PlaySelectionRepeat();

        /// <summary>
        /// 表セルを再生
        /// </summary>
        void PlayCell();

        /// <summary>
        /// 一時停止
        /// </summary>
        void Pause();

        /// <summary>
        /// 停止
        /// </summary>
        void Stop();

        /// <summary>
        /// Navigation commands with no result value, unlike the bool moves on IPlaybackContext.
        /// </summary>
        void PrevFile();

        void PrevChapter();

        void PrevPosition();

        void NextPosition();

        void NextChapter();

        void NextFile();
    }

}
