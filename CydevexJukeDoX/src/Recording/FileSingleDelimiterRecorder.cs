/*
 * Records a whole document as one continuous text cut at the configured delimiters, writing one
 * encoded file per segment regardless of chapter boundaries. Record joins every chapter's text
 * with line breaks and splits the result with the delimiter splitter. RecordSplitted synthesizes
 * each segment piece by piece through the voice service, caches each piece, and merges the cached
 * files into the segment's output path. Context collects all text read during the run and is never
 * cleared, so each piece's setting is parsed from everything before it. Start runs the work on a
 * thread-pool thread and reports failure or cancellation through the Progress subject.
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
    internal class FileSingleDelimiterRecorder : IRecorder
    {
        private readonly RecordingDelimiter delims;
        private readonly IVoiceService voice;
        private readonly VoiceEncoder encoder;
        private readonly IRecordingCacheService cache;
        private readonly IPlaybackSetting playSetting;
        private readonly Subject<RecordingProgress> subject = new Subject<RecordingProgress>();
        private readonly CancellationTokenSource cts = new CancellationTokenSource();

        public FileSingleDelimiterRecorder(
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
            this.Splitter = new RecordingDelimiterSplitter(delims.Delimiters);
        }

        private StringBuilder Context { get; } = new StringBuilder();
        private List<string> CacheList { get; set; } = new List<string>(32);
        public IObservable<RecordingProgress> Progress => subject;
        private int TaskCount { get; set; }
        private int TaskIndex { get; set; }
        private RecordingDelimiterSplitter Splitter { get; }

        public async Task Start()
        {
            // Any exception from Record, including OperationCanceledException after Stop, is sent
            // to subscribers as OnError and is not rethrown to the awaiting caller.
            try
{
    await Task.Run(() =>
    {
        this.Record();
    });
}
            catch(Exception ex)
{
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
            var chapters = this.delims.File.Document.ChapterTree.GetAllChapters()
                .ToArray()
                .Select(c => c.ToString());
            // Chapters are joined with Environment.NewLine before splitting. Segments are cut from
            // the joined text, and chapter boundaries take part only as the inserted line breaks.
            string chapterText = string.Join(Environment.NewLine, chapters);
            string[] splitted = this.Splitter.Split(chapterText).ToArray();

            // One progress unit per segment, but only the opening 0/1 and the closing
            // TaskCount/TaskCount messages are sent. With no segments, the closing message is 0/0
            // and no file is written.
            TaskCount = splitted.Length;
            this.Record(splitted);

            this.subject.OnNext(new RecordingProgress("録音完了", this.TaskCount, this.TaskCount));
            this.subject.OnCompleted();
        }

        private void Record(string[] splitted)
        {
            for (int textNumber = 0; textNumber < splitted.Length; textNumber++)
            {
                // textNumber is the segment's position in the joined text and becomes the index in
                // its output path.
                this.RecordSplitted(splitted[textNumber], textNumber);
            }
        }

        private void RecordSplitted(string t, int index)
        {
            // ToArray runs the whole iterator, so every piece of the segment is synthesized and
            // cached before GetPath and Encode.
            var cacheList = this.SynthTexts(t).ToArray();
            // The path depends only on the segment text, its index and the codec, with no chapter
            // information.
            string outPath = delims.GetPath(t, index, encoder.Setting.Codec);
            this.Encode(outPath, cacheList);
            //// Encode Finish.
        }

        /// <summary>
        /// Cancellation is checked before splitting and before each piece. Context receives each
        /// piece's text after its path has been consumed, so the next piece is parsed with all
        /// earlier text in the document.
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
            // A Stop that arrives after the last piece of a segment is still caught here, before
            // the merge.
            this.cts.Token.ThrowIfCancellationRequested();
            this.encoder.MergeAndSave(cacheList, outPath);
        }

        #region IDisposable Support

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.cts.Dispose();
                    this.subject.Dispose();
                }

                // キャッシュ削除
                this.CacheList.Clear();
                // This and the Clear above run on both the explicit and the finalizer paths, while
                // cts and subject are released only when disposing is true.
                this.CacheList = null;
                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        ~FileSingleDelimiterRecorder()
        {
            this.Dispose(disposing: false);
        }

        #endregion IDisposable Support
    }
}
