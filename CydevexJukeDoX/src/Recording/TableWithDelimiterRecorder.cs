/*
 * Records the selected table cells to audio, writing one output file per delimiter-split piece of
 * each cell. Start runs Record on a thread-pool task, and Record reports progress through the
 * subject, ending with OnCompleted or, on any exception including cancellation, OnError. Each
 * piece is split again by the voice's splitter, and every sentence is synthesized into a cache
 * file. The encoder then merges those cache files into the piece's output path. The shared Context
 * grows as cells and sentences are passed, so voice settings are parsed from the text before the
 * current point.
 */
namespace Cydevex.JukeDoX.Recording
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reactive.Subjects;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    using Cydevex.Audio;
    using Cydevex.JukeDoX;
    using Cydevex.JukeDoX.ChapterList;
    using Cydevex.JukeDoX.Documents;
    using Cydevex.JukeDoX.Playback;
    using Cydevex.JukeDoX.Voices;
    using Cydevex.Voices;

    using static Cydevex.JukeDoX.Documents.JDXTableData;

    internal class TableWithDelimiterRecorder : IRecorder, IDisposable
    {
        private readonly RecordingCellAndDelimiter cellds;

        private readonly IVoiceService voice;

        private readonly VoiceEncoder encoder;

        private readonly IRecordingCacheService cache;

        private readonly IPlaybackSetting playSetting;

        /// <summary>
        /// Text before the piece being spoken, used to parse voice settings. With FromFileStart
        /// it is seeded with the preceding chapters. Otherwise it starts empty.
        /// </summary>
        private StringBuilder Context { get; } = new StringBuilder();

        public TableWithDelimiterRecorder(RecordingCellAndDelimiter cellds, IVoiceService voice, VoiceEncoder encoder, IRecordingCacheService cache, IPlaybackSetting playSetting)
        {
            this.cellds = cellds;
            this.voice = voice;
            this.encoder = encoder;
            this.cache = cache;
            this.playSetting = playSetting;
            // Built once from the cell delimiters and reused for every cell.
            this.Splitter = new RecordingDelimiterSplitter(cellds.Delimiters);
        }
        
        private bool disposedValue;

        private readonly Subject<RecordingProgress> subject = new Subject<RecordingProgress>();

        /// <summary>
        /// Stop cancels this token. It is checked before each cell, before each sentence and before
        /// each encode, so a stop takes effect at the next of those points.
        /// </summary>
        private readonly CancellationTokenSource cts = new CancellationTokenSource();

        public IObservable<RecordingProgress> Progress => this.subject;

        private RecordingDelimiterSplitter Splitter { get; }

        private int CellCount { get; set; }

        private int TaskCount { get; set; }

        public async Task Start()
        {
            try
            {
                // Exceptions from Record, including OperationCanceledException after Stop, are
                // forwarded as OnError, so the returned task itself completes without throwing.
                await Task.Run(() => this.Record());
            }
            catch (Exception e)
            {
                this.subject.OnError(e);
            }
        }

        public void Stop()
        {
            if (!this.cts.IsCancellationRequested) this.cts.Cancel();
        }

        private void Record()
        {
            this.subject.OnNext(new RecordingProgress("録音開始", 0, 1));
            this.InitContext();

            this.RecordCells();

            this.subject.OnNext(new RecordingProgress("録音終了", 1, 1));
            this.subject.OnCompleted();
        }

        private void InitContext()
        {
            // The loop returns on reaching the recorded chapter, so only chapters before it in
            // GetAllChapters order are added. If the chapter is never matched, every chapter is
            // appended.
            if (this.playSetting.ReadSettingContext == ReadSettingContext.FromFileStart)
            {
                foreach(JDXChapter c in this.cellds.File.Document.ChapterTree.GetAllChapters())
                {
                    if (c == this.cellds.Chapter) return;
                    this.Context.Append(c.ToString());
                }
            }
        }

        private static IEnumerable<JDXTableCell> GetContents(RecordingCellAndDelimiter rc)
        {
            JDXChapter c = rc.Chapter;
            if(rc.TableReadMode == TableReadMode.Horizontal)
            {
                return c.Table.GetAllHorizontal();
            }
            else
            {
                return c.Table.GetAllVertical();
            }
        }

        private void RecordCells()
        {
            // count is the number of selected cells and serves as the total for progress and for
            // GetPath. For example, 3 selected cells out of 12 give progress 1/3, 2/3 and 3/3.
            var cells = GetContents(this.cellds).ToArray();
            var count = cells.Count(c => c.IsIn(this.cellds.SelectedCell));
            var index = 1;
            foreach (var c in cells)
            {
                this.cts.Token.ThrowIfCancellationRequested();

                if (c.IsIn(this.cellds.SelectedCell))
                {
                    this.RecordCell(c, index, count);

                    // The row is shifted to one-based for the message, so RowIndex 4 is shown as
                    // row 5.
                    string column = ExcelUtil.ToExcelColumn(c.ColmnIndex);
                    int row = c.RowIndex + 1;
                    this.subject.OnNext(new RecordingProgress($"セル{column}{row}録音完了", index, count));
                    index++;
                }
                // Every cell, selected or not, is appended, so later cells parse settings with the
                // earlier table text in context.
                Context.Append(c.ToString());
            }
        }

        private void RecordCell(JDXTableCell cell, int index, int count)
        {
            string text = cell.Text;
            // A blank cell writes no file, but the caller still advances index, which leaves a gap
            // in the numbering.
            if (string.IsNullOrWhiteSpace(text)) return;
            var splitTexts = this.Splitter.Split(text).ToArray();
            for (int ci = 0; ci < splitTexts.Length; ci++)
            {
                string splitText = splitTexts[ci];

                // ci is passed through to GetPath, so each piece of the same cell gets its own
                // output path.
                this.RecordText(splitText, cell, index, count, ci);
            }
        }
        
        private void RecordText(string text, JDXTableCell cell, int cellIndex, int cellCount, int inCellIndex)
        {
            // ToArray runs the lazy SynthTexts to the end here, so every sentence is synthesized
            // and cached before encoding starts.
            var synthTexts = this.SynthTexts(text).ToArray();

            var outPath = this.cellds.GetPath(this.cellds.Prefix, cell, cellIndex, cellCount, inCellIndex, this.encoder.Setting.Codec);

            this.Encode(outPath, synthTexts);
        }

        private IEnumerable<string> SynthTexts(string text)
        {
            this.cts.Token.ThrowIfCancellationRequested();
            var splitTexts = this.voice.Splitter.Split(text).ToArray();
            foreach (string splitText in splitTexts)
            {
                this.cts.Token.ThrowIfCancellationRequested();
                var context = this.Context.ToString();
                // Settings are re-parsed from the current context for each sentence, starting from
                // the voice's base setting. Synth receives the setting by ref.
                VoiceSetting setting = this.voice.ParseSetting(context, this.voice.Setting);
                SynthesizedData data = this.voice.Synth(splitText, ref setting);
                string cachefile = this.cache.WriteCache(data.WaveBuffer);
                // The sentence is appended to Context only when the consumer asks for the next
                // item, after this yield resumes.
                yield return cachefile;
                this.Context.Append(splitText);
            }
        }

        private void Encode(string outPath, IList<string> cacheList)
        {
            this.cts.Token.ThrowIfCancellationRequested();
            this.encoder.MergeAndSave(cacheList, outPath);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    // Only the disposing path releases the token source and subject. The finalizer
                    // path just marks the instance disposed.
                    this.cts.Dispose();
                    this.subject.Dispose();
                }

                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~TableWithDelimiterRecorder()
        {
            this.Dispose(false);
        }

    }
}
