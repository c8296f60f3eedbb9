/*
 * Synthesizes speech for a selected subset of a document's chapters and encodes each chapter's
 * audio into an output file, reporting progress through a Reactive subject. Start runs Record on a
 * thread-pool thread. Record walks every chapter in the document tree in order, and RecordChapter
 * synthesizes and encodes only the selected ones. For each selected chapter, the voice service
 * splits the text into pieces. Each piece is synthesized with a setting parsed from the Context
 * builder and written to the cache, and the encoder merges the cache paths. Stop cancels through a
 * token that is checked before each piece and before encoding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.Audio;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Voices;
using Cydevex.Voices;

namespace Cydevex.JukeDoX.Recording
{
    /// <summary>
    /// チャプター単位での録音
    /// </summary>
    internal class ChapterRecorder : IRecorder
    {
        private readonly RecordingChapters chapter;
        private readonly IVoiceService voice;
        private readonly VoiceEncoder encoder;
        private readonly IRecordingCacheService cache;
        private readonly IPlaybackSetting playSetting;
        /// <summary>
        /// Progress sink for observers. Start's catch forwards any failure, including cancellation,
        /// here as OnError, and in that case Record's OnCompleted is never reached.
        /// </summary>
        private readonly Subject<RecordingProgress> subject = new Subject<RecordingProgress>();
        /// <summary>
        /// Cancelled by Stop and polled in SynthTexts and Encode, so a stop takes effect at the
        /// next piece or encode step, not in the middle of a Synth call.
        /// </summary>
        private readonly CancellationTokenSource cts = new CancellationTokenSource();

        public ChapterRecorder(
            RecordingChapters chapter,
            IVoiceService voice,
            VoiceEncoder encoder,
            IRecordingCacheService cache,
            IPlaybackSetting playSetting
            )
        {
            this.chapter = chapter;
            this.voice = voice;
            this.encoder = encoder;
            this.cache = cache;
            this.playSetting = playSetting;
        }

        /// <summary>
        /// Text already read, passed to ParseSetting before every piece. Whether it is kept,
        /// extended or emptied depends on ReadSettingContext in RecordChapter and SynthTexts.
        /// </summary>
        private StringBuilder Context { get; } = new StringBuilder();
        public IObservable<RecordingProgress> Progress => this.subject;
        private int TaskCount { get; set; }
        private int TaskIndex { get; set; }

        /// <summary>
        /// Exceptions from Record, including the OperationCanceledException raised after Stop, are
        /// caught and sent to subscribers as OnError, so awaiting Start does not throw them.
        /// </summary>
        public async Task Start()
        {
            try
            {
                await Task.Run(() =>
                {
                    this.Record();
                });
            }
            catch (Exception ex)
            {
                this.subject.OnError(ex);
            }
        }

        public void Stop()
        {
            // A second Stop returns here without cancelling again.
            if (this.cts.IsCancellationRequested)
                return;

            this.cts.Cancel();
        }

        private void Record()
        {
            // 状態更新 - 専攻生成中
            this.subject.OnNext(new RecordingProgress("録音開始", 0, 1));
            // All chapters are walked, not just the selected ones, so that unselected chapters can
            // still feed Context and so that i is the chapter's position in the whole document.
            JDXChapter[] chapters = this.chapter.File.Document.ChapterTree.GetAllChapters().ToArray();

            this.TaskIndex = 0;
            // There are three progress steps per selected chapter: synth start, encode start and
            // done. With 4 selected chapters TaskCount is 12, and the last chapter reports 12/12.
            this.TaskCount = this.chapter.Chapters.Count * 3;
            this.RecordChapters(chapters);

            this.subject.OnNext(new RecordingProgress("全チャプター録音完了", this.TaskCount, this.TaskCount));
            this.subject.OnCompleted();
        }

        private void RecordChapters(JDXChapter[] chapters)
        {
            for (int i = 0; i < chapters.Length; i++)
            {
                this.RecordChapter(chapters[i], i);
            }
        }

        private void RecordChapter(JDXChapter c, int i)
        {
            // Unselected chapters are not synthesized. With FromFileStart, their text is appended
            // so later chapters see it; in any other mode the context is emptied.
            if (this.chapter.Chapters.Contains(c))
            {
                // The label uses the position in the full chapter list. If only the third chapter
                // is selected, it is reported as チャプター3 while TaskIndex goes from 1 to 3.
                int index = i + 1;
                this.TaskIndex++;
                this.subject.OnNext(new RecordingProgress($"チャプター{index}音声合成開始", this.TaskIndex, this.TaskCount));
                // ToArray drives the lazy iterator to its end, so every piece is synthesized and
                // cached, and Context is updated, before encoding starts.
                string[] cacheList = this.SynthTexts(c).ToArray();

                this.TaskIndex++;
                this.subject.OnNext(new RecordingProgress($"チャプター{index}エンコード開始", this.TaskIndex, this.TaskCount));
                // i is the index in the full list, not in the selection, and is passed on to
                // GetPath.
                this.Encode(cacheList, c, i);

                this.TaskIndex++;
                this.subject.OnNext(new RecordingProgress($"チャプター{index}録音完了", this.TaskIndex, this.TaskCount));
            }
            else if (playSetting.ReadSettingContext == ReadSettingContext.FromFileStart)
                this.Context.Append(c.ToString());
            else
                this.Context.Clear();
        }

        /// <summary>
        /// This is an iterator, so nothing runs until it is enumerated. Each piece's text is
        /// appended to Context only when enumeration resumes after its yield, so the next piece is
        /// parsed with all earlier pieces in Context.
        /// </summary>
        private IEnumerable<string> SynthTexts(JDXChapter chaper)
        {
            this.cts.Token.ThrowIfCancellationRequested();
            string text = chaper.ToString();
            string[] splittedTexts = this.voice.Splitter.Split(text).ToArray();

            foreach (string t in splittedTexts)
            {
                this.cts.Token.ThrowIfCancellationRequested();
                string contexts = this.Context.ToString();

                // The setting is re-parsed from the whole accumulated context for every piece. For
                // example, the third piece of a chapter is parsed with pieces one and two, plus
                // any text carried over from earlier chapters.
                var parsedVoiceSetting = this.voice.ParseSetting(contexts, voice.Setting);
                SynthesizedData data = this.voice.Synth(t, ref parsedVoiceSetting);
                ////// 合成成功

                string cachePath = this.cache.WriteCache(data.WaveBuffer);

                yield return cachePath;
                this.Context.Append(t);
            }

            // clear context.
            if (this.playSetting.ReadSettingContext == ReadSettingContext.FromChapterStart)
            {
                // Reached only when enumeration runs past the last piece, as RecordChapter's
                // ToArray does. In FromChapterStart mode this gives the next chapter an empty
                // Context.
                this.Context.Clear();
            }
        }

        private void Encode(IList<string> cacheList, JDXChapter c, int i)
        {
            this.cts.Token.ThrowIfCancellationRequested();

            // In single-file mode every selected chapter passes the same GetOutFile path to
            // MergeAndSave. Otherwise GetPath builds a path from the chapter, its full-list index
            // and the codec.
            if (this.chapter.IsSingle)
            {
                string outPath = this.chapter.GetOutFile();
                this.encoder.MergeAndSave(cacheList, outPath);
            }
            else
            {
                string outPath = this.chapter.GetPath(c, i, encoder.Setting.Codec);
                this.encoder.MergeAndSave(cacheList, outPath);
            }
        }

        #region IDisposable Support

        private bool disposedValue;

        /// <summary>
        /// The finalizer passes false and only sets the flag. The token source and subject are
        /// released only through Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.cts.Dispose();
                    this.subject.Dispose();
                }

                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        ~ChapterRecorder()
        {
            this.Dispose(disposing: false);
        }

        #endregion IDisposable Support
    }
}
