/*
 * Mirrors an IRecorder's progress in a dialog, with every notification moved onto the UI
 * dispatcher. Each progress item updates the title, log, percentage and count. An error or
 * completion sets Result, disables Stop and enables Close. Enabling Close also starts a countdown
 * that raises RequestClose about five seconds later. The view must call Start; the Progress
 * subscription is made in the constructor, before Start runs the recorder.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.Recording;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Cydevex.JukeDoX.Dialog.Recording.ViewModels
{
    public class RecordingProgressDialogViewModel
    {
        private readonly IRecorder task;

        public RecordingProgressDialogViewModel(IRecorder recorder)
        {
            this.task = recorder;
            this.task.Progress
                .ObserveOnUIDispatcher()
                .Subscribe(this.OnNext, this.OnError, this.OnComplete);

            this.Title = new Reactive.Bindings.ReactiveProperty<string>("録音進捗");
            this.Log = new Reactive.Bindings.ReactiveCollection<string>();
            this.Progress = new Reactive.Bindings.ReactiveProperty<int>(0);
            this.Count = new Reactive.Bindings.ReactiveProperty<int>(1);
            this.CanStop = new Reactive.Bindings.ReactiveProperty<bool>(false);
            this.CanClose = new Reactive.Bindings.ReactiveProperty<bool>(false);
            // Where keeps only true values, so the countdown starts when a run ends, whether by
            // error or completion.
            this.CanClose.Where(b => b).Subscribe(_ => this.StartTimer());
            // Stop is usable only while CanStop is true: Start sets it, and both end handlers
            // clear it.
            this.Stop = this.CanStop.ToReactiveCommand();
            this.Stop.Subscribe(() => this.task.Stop());
            this.Close = this.CanClose.ToReactiveCommand();
            // Closes early with whatever Result the end handler left.
            this.Close.Subscribe(() => RequestClose?.Invoke(this, this.Result));
        }

        /// <summary>
        /// Leaves every property null and subscribes to nothing.
        /// </summary>
        [Obsolete]
        public RecordingProgressDialogViewModel()
        {
        }

        public event EventHandler<bool> RequestClose;

        public Reactive.Bindings.ReactiveProperty<string> Title { get; }

        public Reactive.Bindings.ReactiveCollection<string> Log { get; }

        public Reactive.Bindings.ReactiveProperty<int> Progress { get; }

        public Reactive.Bindings.ReactiveProperty<int> Count { get; }

        public Reactive.Bindings.ReactiveProperty<bool> CanStop { get; }

        public Reactive.Bindings.ReactiveProperty<bool> CanClose { get; }

        public bool Result { get; set; }

        public Reactive.Bindings.ReactiveCommand Stop { get; }

        public Reactive.Bindings.ReactiveCommand Close { get; }

        private void OnNext(RecordingProgress p)
        {
            this.Title.Value = "録音進捗 - " + p.Text;
            this.Log.Add(p.Text);
            this.Progress.Value = p.Progress;
            this.Count.Value = p.Count;
        }

        private void OnError(Exception e)
        {
            // An OperationCanceledException (TaskCanceledException included) is treated as a
            // user stop rather than an error; either way Result is false.
            if (e is OperationCanceledException)
            {
                this.Log.Add("ユーザーの操作で録音が中止されました。");
            }
            else
            {
                this.Log.Add("録音処理中にエラーが発生しました。");
                this.Log.Add(e.Message);
            }
            // Result is set before CanClose turns true, because turning it true starts the
            // countdown, and both close paths read Result.
            this.Result = false;
            this.CanStop.Value = false;
            this.CanClose.Value = true;
        }

        private void OnComplete()
        {
            this.Result = true;
            this.CanStop.Value = false;
            this.CanClose.Value = true;
        }

        public void Start()
        {
            task.Start();
            // Stop is enabled only after the recorder's Start call returns.
            this.CanStop.Value = true;
        }

        /// <summary>
        /// 終了後、自動でダイアログを閉じるまでの秒数を通知するタイマー。
        /// </summary>
        private void StartTimer()
        {
            // Timer(0, 1s).Take(6) emits 0 to 5 at one-second steps, so the log counts 5, 4, …, 0;
            // after the sixth value the sequence completes and RequestClose fires, about five
            // seconds after the run ended.
            System.Reactive.Linq.Observable
                .Timer(TimeSpan.Zero, TimeSpan.FromSeconds(1))
                .Take(6)
                .ObserveOnUIDispatcher()
                .Subscribe(l =>
                {
                    this.Log.Add(string.Format("{0}秒後に自動でダイアログを閉じます。", 5 - l));
                },
                () => RequestClose?.Invoke(this, this.Result));
        }
    }
}
