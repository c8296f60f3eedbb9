using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Recording;
using System;
using System.Reactive.Linq;

namespace Cydevex.JukeDoX.Controls.Player.ViewModels
{
    /// <summary>
    /// プレーヤーウィンドウのビューモデル
    /// </summary>
    public class PlayerPanelViewModel
    {
        /// <summary>再生サービス</summary>
        private readonly IPlaybackService play;
        /// <summary>録音サービス</summary>
        private readonly IRecordingService rec;
        /// <summary>書類表示サービス</summary>
        private readonly IViewerService view;

        /// <summary>
        /// プレーヤーウィンドウのビューモデルのコンストラクタ
        /// </summary>
        public PlayerPanelViewModel(IPlaybackService play, IRecordingService rec, IViewerService view)
        {
            // 再生サービス
            this.play = play;
            // 録音サービス
            this.rec = rec;
            // 書類表示サービス
            this.view = view;

            // 再生中であるか
            this.Playing = this.play.ObserveProperty(p => p.PlaybackState).Select(s => s == PlaybackState.Playing).ToReadOnlyReactiveProperty();
            // 再生時ツールチップ
            this.PlayToolTip = this.Playing.Select(b => b ? "一時停止" : "再生").ToReadOnlyReactiveProperty();

            // 再生ボタン
            this.Play = this.play.ObserveProperty(b => b.CanStartPlayback).ToReactiveCommand();
            // 再生ボタンが押された時
            this.Play.Subscribe(() =>
            {
                // 再生中でない場合
                if (!this.Playing.Value)
                {
                    // 再生
                    play.Play();
                }
                // 再生中
                else
                {
                    // 一時停止
                    play.Pause();
                }
            });

            // 停止可能な状態遷移を行っているか
            var canStop = play.ObserveProperty(p => p.PlaybackState).Select( p=> p != PlaybackState.Stop);

            // 停止ボタン
            this.Stop = canStop.ToReactiveCommand();
            // 停止ボタンが押された時
            this.Stop.Subscribe(() =>
            {
                // 停止
                play.Stop();
            });

            // 前のファイルボタン
            this.PrevFile = canStop.ToReactiveCommand();
            // 前のファイルボタンが押された時
            this.PrevFile.Subscribe(() =>
            {
                // 前のファイルへ
                play.PrevFile();
            });

            // 前のチャプターボタン
            this.PrevChapter = canStop.ToReactiveCommand();
            // 前のチャプターボタンが押された時
            this.PrevChapter.Subscribe(() =>
            {
                // 前のチャプターへ
                play.PrevChapter();
            });

            // 次のチャプターボタン
            this.NextChapter = canStop.ToReactiveCommand();
            // 次のチャプターボタンが押された時
            this.NextChapter.Subscribe(() =>
            {
                // 次のチャプターへ
                play.NextChapter();
            });

            // 次のファイルボタン
            this.NextFile = canStop.ToReactiveCommand();
            // 次のファイルボタンが押された時
            this.NextFile.Subscribe(() =>
            {
                // 次のファイルへ
                play.NextFile();
            });

            // 録音可能な文書が開かれている
            var canRecord = rec.ObserveProperty(r => r.CanFileRecord);
            // 録音ボタン
            this.Record = canRecord.ToReactiveCommand();
            // 録音ボタンが押された時
            this.Record.Subscribe(() =>
            {
                // 自動録音の実行
                rec.RecordAuto();
            });

            // 編集画面が使用可能になっている
            var textEditReady = view.ObserveProperty(v => v.IsTextEditReady);
            // ズームインボタン
            this.ZoomIn = textEditReady.ToReactiveCommand();
            // ズームインボタンが押された時
            this.ZoomIn.Subscribe(() =>
            {
                // ズームイン
                view.ZoomIn();
            });

            // ズームアウトボタン
            this.ZoomOut = textEditReady.ToReactiveCommand();
            // ズームアウトボタンが押された時
            this.ZoomOut.Subscribe(() =>
            {
                // ズームアウト
                view.ZoomOut();
            });
        }

        /// <summary>
        /// デザイナ用のコンストラクタ
        /// </summary>
        [Obsolete("デザイナ用")]
        public PlayerPanelViewModel()
        {
            // 再生中であるか
            this.Playing = new ReactiveProperty<bool>().ToReadOnlyReactiveProperty();
        }

        #region プロパティ

        /// <summary>
        /// 再生中であるか
        /// </summary>
        public ReadOnlyReactiveProperty<bool> Playing { get; }
        /// <summary>
        /// 再生時のツールチップ
        /// </summary>
        public ReadOnlyReactiveProperty<string> PlayToolTip { get; }

        #endregion

        #region Commandプロパティ

        /// <summary>
        /// 前ファイルボタン
        /// </summary>
        public ReactiveCommand PrevFile { get; }
        /// <summary>
        /// 前チャプターボタン
        /// </summary>
        public ReactiveCommand PrevChapter { get; }
        /// <summary>
        /// 停止ボタン
        /// </summary>
        public ReactiveCommand Stop { get; }
        /// <summary>
        /// 再生ボタン
        /// </summary>
        public ReactiveCommand Play { get; }
        /// <summary>
        /// 録音ボタン
        /// </summary>
        public ReactiveCommand Record { get; }
        /// <summary>
        /// 次チャプターボタン
        /// </summary>
        public ReactiveCommand NextChapter { get; }
        /// <summary>
        /// 次ファイルボタン
        /// </summary>
        public ReactiveCommand NextFile { get; }
        /// <summary>
        /// ズームインボタン
        /// </summary>
        public ReactiveCommand ZoomIn { get; }
        /// <summary>
        /// ズームアウトボタン
        /// </summary>
        public ReactiveCommand ZoomOut { get; }
        #endregion
    }
}
