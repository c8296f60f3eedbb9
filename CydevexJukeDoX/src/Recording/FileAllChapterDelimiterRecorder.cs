/*
 * Records every chapter of a document by cutting each chapter's text at the configured delimiters
 * and writing one encoded file per segment, with progress pushed through a Reactive subject. Start
 * runs Record on a thread-pool thread. RecordChapters walks the chapters in order, RecordChapter
 * splits one chapter into segments, and RecordText synthesizes and encodes one segment. The voice
 * service splits each segment again. Each piece is synthesized with a setting parsed from the
 * shared Context and cached, and the cache paths are then merged into the segment's file. Stop
 * cancels through a token checked before each piece and before each encode.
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
    /// ファイル単位での録音（全チャプター対応）
    /// </summary>
    internal class FileAllChapterDelimiterRecorder : IRecorder
    {
        private readonly RecordingDelimiter delims;
        private readonly IVoiceService voice;
        private readonly VoiceEncoder encoder;
        private readonly IRecordingCacheService cache;
        private readonly IPlaybackSetting playSetting;
        private readonly Subject<RecordingProgress> subject = new Subject<RecordingProgress>();
        /// <summary>
        /// Cancelled by Stop and checked in SynthTexts and Encode. Work stops at the next piece or
        /// encode, and the resulting exception reaches subscribers through Start's catch.
        /// </summary>
        private readonly CancellationTokenSource cts = new CancellationTokenSource();

        public FileAllChapterDelimiterRecorder(
            RecordingDelimiter delims,
            IVoiceService voice,
            VoiceEncoder encoder,
            IRecordingCacheService cache,
            IPlaybackSetting playSetting
            )
        {
            this.delims = delims;
            this.voice = voice;
            this.encoder = encoder;
            this.cache = cache;
            this.playSetting = playSetting;
            // Splits chapter text at the delimiters from the RecordingDelimiter. This is separate
            // from voice.Splitter, which splits each segment again into synthesis pieces.
            this.Splitter = new RecordingDelimiterSplitter(delims.Delimiters);
        }

        /// <summary>
        /// Holds the text read so far. It grows across segments and chapters, and is emptied at a
        /// chapter's end only in FromChapterStart mode.
        /// </summary>
        private StringBuilder Context { get; } = new StringBuilder();
        public IObservable<RecordingProgress> Progress => subject;
        private int TaskCount { get; set; }
        private int TaskIndex { get; set; }
        private RecordingDelimiterSplitter Splitter { get; }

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
                // Record's exceptions, including cancellation, end the stream here as OnError
                // instead of faulting the awaited task.
                this.subject.OnError(ex);
            }
        }

        public void Stop()
        {
            if (this.cts.IsCancellationRequested)
                return;

            this.cts.Cancel();
        }

        private void Record()
        {
            // 状態更新 - 専攻生成中
            this.subject.OnNext(new RecordingProgress("録音開始", 0, 1));
            JDXChapter[] chapters = this.delims.File.Document.ChapterTree.GetAllChapters().ToArray();
            TaskIndex = 0;
            // One progress unit per chapter. Segment messages reuse the chapter's number, so with
            // 3 chapters every message from the second chapter shows 2/3.
            TaskCount = chapters.Length;
            this.RecordChapters(chapters);

            this.subject.OnNext(new RecordingProgress("全チャプター録音完了", this.TaskCount, this.TaskCount));
            this.subject.OnCompleted();
        }

        private void RecordChapters(JDXChapter[] chapters)
        {
            for (int chapterIndex = 0; chapterIndex < chapters.Length; chapterIndex++)
            {
                int index = chapterIndex + 1;
                var chapter = chapters[chapterIndex];
                // index is 1-based, so the first chapter reports 1/TaskCount at both its start and
                // its end.
                this.subject.OnNext(new RecordingProgress($"チャプター{chapter.Name}録音開始", index, this.TaskCount));
                this.RecordChapter(chapter, chapterIndex);
                this.subject.OnNext(new RecordingProgress($"チャプター{chapter.Name}録音終了", index, this.TaskCount));
            }
        }

        private void RecordChapter(JDXChapter chapter, int chapterIndex)
        {
            string text = chapter.ToString();
            // Each returned segment is recorded to its own file. j becomes the segment index
            // passed to GetPath, so a chapter cut into 4 segments uses indices 0 to 3.
            string[] splitted = this.Splitter.Split(text).ToArray();

            for (int j = 0; j < splitted.Length; j++)
            {
                this.RecordText(splitted[j], chapter, chapterIndex, j);
            }

            // clear context.
            if (playSetting.ReadSettingContext == ReadSettingContext.FromChapterStart)
            {
                // Runs after all segments of the chapter, so in FromChapterStart mode the context
                // spans the segments of one chapter but does not carry into the next chapter.
                this.Context.Clear();
            }
        }

        private void RecordText(string t, JDXChapter chapter, int chapterIndex, int index)
        {
            int taskIndex = chapterIndex + 1;
            subject.OnNext(new RecordingProgress($"チャプター{chapter.Name}音声合成開始 - {t}", taskIndex, this.TaskCount));
            // ToArray drains the lazy iterator, synthesizing and caching every piece and updating
            // Context, before the path is built and encoding starts.
            string[] cacheList = this.SynthTexts(t).ToArray();
            // The output path is built from the segment text, the chapter, its index, the segment
            // index and the codec.
            string outPath = delims.GetPath(t, chapter, chapterIndex, index, encoder.Setting.Codec);

            subject.OnNext(new RecordingProgress($"チャプター{chapter.Name}エンコード開始 - {t}", taskIndex, TaskCount));
            this.Encode(outPath, cacheList);
            //// Encode Finish.
        }

        /// <summary>
        /// Each piece is appended to Context only when enumeration resumes after its yield. A
        /// piece's own text is therefore not in the context used to parse its setting, but it is
        /// there for the next piece.
        /// </summary>
        private IEnumerable<string> SynthTexts(string text)
        {
            this.cts.Token.ThrowIfCancellationRequested();
            string[] splittedTexts = this.voice.Splitter.Split(text).ToArray();

            foreach (string t in splittedTexts)
            {
                this.cts.Token.ThrowIfCancellationRequested();
                string contexts = this.Context.ToString();

                var parsedVoiceSetting = this.voice.ParseSetting(contexts, voice.Setting);
                SynthesizedData data = this.voice.Synth(t, ref parsedVoiceSetting);
                ////// 合成成功

                string cachePath = this.cache.WriteCache(data.WaveBuffer);

                yield return cachePath;
                this.Context.Append(t);
            }
        }

        private void Encode(string outPath, IList<string> cacheList)
        {
            // Checked again here, so a Stop that arrives after the last piece of a segment still
            // prevents the merge.
            this.cts.Token.ThrowIfCancellationRequested();
            this.encoder.MergeAndSave(cacheList, outPath);
        }

        #region IDisposable Support

        private bool disposedValue;

        /// <summary>
        /// Dispose(false) from the finalizer only marks the object. The token source and subject
        /// are released only on an explicit Dispose.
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

        ~FileAllChapterDelimiterRecorder()
        {
            this.Dispose(disposing: false);
        }

        #endregion IDisposable Support
    }
}
