/*
 * Records a text selection, which may span chapters, into a single audio file. Start runs Record
 * on a thread-pool task. GetSynthSource yields each paragraph slice in the selection together with
 * the text before it. Synth splits each slice with the voice splitter and caches one synthesized
 * file per sentence, and Encode merges all of them into the selection's output path. Progress goes
 * through the subject at the start, after every sentence, and around encoding, ending with
 * OnCompleted or, on any exception, OnError.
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
    using Cydevex.JukeDoX.Documents;
    using Cydevex.JukeDoX.Playback;
    using Cydevex.JukeDoX.Voices;
    using Cydevex.Voices;

    internal class TextSelectionRecorder : IRecorder, IDisposable
    {
        private readonly RecordingSelection selection;

        private readonly IVoiceService voice;

        private readonly VoiceEncoder encoder;

        private readonly IRecordingCacheService cache;

        private readonly IPlaybackSetting playSetting;

        /// <summary>
        /// Counts sentences across the whole selection for progress messages. It starts at 1 and is
        /// never reset.
        /// </summary>
        private int PieceNumber { get; set; } = 1;

        public TextSelectionRecorder(RecordingSelection selection, IVoiceService voice, VoiceEncoder encoder, IRecordingCacheService cache, IPlaybackSetting playSetting)
        {
            this.selection = selection;
            this.voice = voice;
            this.encoder = encoder;
            this.cache = cache;
            this.playSetting = playSetting;
        }

        private bool disposedValue;

        private readonly Subject<RecordingProgress> subject = new Subject<RecordingProgress>();

        private readonly CancellationTokenSource cts = new CancellationTokenSource();

        public IObservable<RecordingProgress> Progress => this.subject;

        public async Task Start()
        {
            try
            {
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
            this.subject.OnNext(new RecordingProgress("録音開始", 0, 3));
            // ToArray drives the whole lazy pipeline, so synthesis finishes before encoding
            // begins.
            var cacheList = this.SynthTexts().ToArray();
            this.subject.OnNext(new RecordingProgress("エンコード開始", 2, 3));
            // Creates the folder of OutFile before the encoder writes.
            Directory.CreateDirectory(Path.GetDirectoryName(this.selection.OutFile));
            this.Encode(cacheList);
            this.subject.OnNext(new RecordingProgress("エンコード完了", 3, 3));

            this.subject.OnCompleted();
        }

        private IEnumerable<string> SynthTexts()
        {
            this.cts.Token.ThrowIfCancellationRequested();
            return this.GetSynthSource()
                .SelectMany(t => this.Synth(t.Item1, t.Item2));
        }

        private IEnumerable<Tuple<string, string>> GetSynthSource()
        {
            var range = this.selection.Selection;
            var chapters = this.selection.File.Document.ChapterTree.GetAllChapters();
            var context = new StringBuilder();
            bool inRange = false;
            foreach (var chapter in chapters)
            {
                foreach (var paragraph in chapter.ChapterSync.Paragraphs)
                {
                    // Once set at the From paragraph, inRange stays true, because iteration ends
                    // at the To paragraph.
                    if (paragraph == range.From.Paragraph) inRange = true;
                    var text = paragraph.GetText();
                    if (inRange)
                    {
                        // The To trim runs before the From trim. When both ends fall in one
                        // paragraph, "abcdefgh" with a To offset text of length 6 and a From
                        // offset text of length 2 yields "cdef". The From offset length must not
                        // exceed the trimmed length.
                        if (paragraph == range.To.Paragraph)
                            text = text.Substring(0, Math.Min(range.To.OffsetText.Length, text.Length));
                        if (paragraph == range.From.Paragraph)
                            text = text.Substring(range.From.OffsetText.Length);
                        yield return Tuple.Create(text, context.ToString());
                    }

                    // Iteration stops after the paragraph holding the selection end. Paragraphs
                    // before the start are only added to context.
                    if (paragraph == range.To.Paragraph) yield break;
                    // In-range paragraphs add their trimmed text, and earlier paragraphs add their
                    // full text.
                    context.Append(text);
                }

                // With FromChapterStart the context restarts at each chapter boundary; otherwise
                // it accumulates from the file start.
                if (this.playSetting.ReadSettingContext == ReadSettingContext.FromChapterStart)
                    context.Clear();
            }
        }

        private IEnumerable<string> Synth(string text, string textBefore)
        {
            // Uses a local copy, so sentence-level growth stays inside this slice and does not
            // change the paragraph-level context.
            var context = new StringBuilder(textBefore);
            foreach (string s in this.voice.Splitter.Split(text))
            {
                this.cts.Token.ThrowIfCancellationRequested();
                VoiceSetting setting = this.voice.ParseSetting(context.ToString(), this.voice.Setting);
                SynthesizedData data = this.voice.Synth(s, ref setting);
                string cachefile = this.cache.WriteCache(data.WaveBuffer);
                // Only the first 40 characters are shown in the progress message.
                string synthtext = new string(s.Take(40).ToArray());
                this.subject.OnNext(new RecordingProgress($"音声合成完了({this.PieceNumber}:{synthtext}...)", 1, 3));
                yield return cachefile;
                // The sentence joins the context only after its own settings were parsed, so each
                // sentence sees just the text before it.
                context.Append(s);
                this.PieceNumber++;
            }
        }

        private void Encode(IList<string> cacheList)
        {
            this.cts.Token.ThrowIfCancellationRequested();
            this.encoder.MergeAndSave(cacheList, this.selection.GetPath());
        }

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
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~TextSelectionRecorder()
        {
            this.Dispose(false);
        }
    }
}
