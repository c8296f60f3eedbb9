/*
 * Runs each recorder type end to end against a small Word document and checks the WAV files it
 * writes. The constructor builds the shared voice, encoder, cache and playback setting.
 * InitializeAsync then writes the document, opens it through the document manager and keeps its
 * chapters. Each test runs one recorder through Run and compares Written, which lists the files
 * under the output folder with their sample counts, against Expected, which synthesises each
 * expected text with the same voice. Equal names and sample counts are taken to show that each
 * file holds exactly the expected text.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Cydevex.Audio;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Recording;
using Cydevex.JukeDoX.Voices;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using NAudio.Wave;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace JukeDoX.Tests
{
    /// <summary>
    /// IAsyncLifetime lets the asynchronous document opening run before every test. xUnit creates a
    /// new instance for each test, so no field carries over between tests.
    /// </summary>
    public class RecorderTest : IAsyncLifetime
    {
        readonly AppFolders folders = new AppFolders();
        readonly VoiceControl voice;
        readonly VoiceEncoder encoder = new VoiceEncoder(new EncodeSetting());
        readonly IRecordingCacheService cache;
        readonly PlaybackSetting play = new PlaybackSetting();
        /// <summary>
        /// file and chapters are null until InitializeAsync has run.
        /// </summary>
        DocumentFile file;
        JDXChapter[] chapters;
        /// <summary>
        /// Every recorder writes under this folder, and Written searches it recursively, so files
        /// in per-chapter subfolders are counted too.
        /// </summary>
        readonly string dir;

        public RecorderTest()
        {
            voice = new VoiceControl(new VoiceControlInitInfo(folders), new VoiceSetting());
            cache = new RecordingCacheService(folders, encoder);
            dir = Path.Combine(folders.TempFolder, "out");
        }

        // A Word document: text before the first heading, a heading with its text, then a table.
        internal static string WriteDocx(string folder, string first = "あい。うえお。")
        {
            // Paragraphs with no heading get outline level 9, which Word treats as body text.
            // Level 0 makes "二" a heading that starts the second chapter.
            W.Paragraph P(string t, int? heading = null) => new W.Paragraph(new W.ParagraphProperties(new W.OutlineLevel { Val = heading ?? 9 }), new W.Run(new W.Text(t)));
            W.TableCell C(string t) => new W.TableCell(P(t));
            var path = Path.Combine(folder, "doc.docx");
            // The later expectations show three chapters: text before the heading named after the
            // file ("doc"), the heading "二" with its paragraph, and the table named "表1".
            using (var d = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
                d.AddMainDocumentPart().Document = new W.Document(new W.Body(P(first), P("二", 0), P("かきく。"),
                    new W.Table(new W.TableRow(C("さ"), C("しし")), new W.TableRow(C("すすす"), C("せ。せせ")))));
            return path;
        }

        public async Task InitializeAsync()
        {
            var m = DocumentManagerTest.Manager(folders);
            await m.OpenFile(WriteDocx(folders.TempFolder));
            file = m.CurrentFile;
            chapters = file.Document.ChapterTree.GetAllChapters().ToArray();
        }

        public Task DisposeAsync() => Task.CompletedTask;

        /// <summary>
        /// Recorders report failures through the Progress observable instead of throwing, so the
        /// error callback captures them. Asserting on ToString puts the message and stack trace in
        /// the failure output. The subscription is disposed before the recorder.
        /// </summary>
        static async Task Run(IRecorder r)
        {
            Exception error = null;
            using (r)
            using (r.Progress.Subscribe(_ => { }, e => error = e))
                await r.Start();
            Assert.Null(error?.ToString());
        }

        /// <summary>
        /// Clones the setting because Synth takes it by ref and tags in the text can change it,
        /// which would otherwise leak into later calls. Halving the byte length turns 16-bit
        /// samples into a count comparable with WaveFileReader.SampleCount.
        /// </summary>
        long Synth(string text)
        {
            var s = voice.Setting.CloneEx();
            return voice.Synth(text, ref s).WaveBuffer.Length / 2;
        }

        // Each written file as "name: samples" in name order; the expected ones as "name: samples of its text".
        string[] Written() => Directory.GetFiles(dir, "*.wav", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
            .Select(f => { using (var w = new WaveFileReader(f)) return f.Substring(dir.Length + 1, f.Length - dir.Length - 5).Trim() + ": " + w.SampleCount; }).ToArray();

        /// <summary>
        /// Reads the arguments as name, text pairs, so an odd last argument is ignored. For
        /// example, ("1_doc", Text(0)) becomes "1_doc: " followed by the sample count of the first
        /// chapter's synthesised text.
        /// </summary>
        string[] Expected(params string[] nameThenText) =>
            Enumerable.Range(0, nameThenText.Length / 2).Select(i => nameThenText[2 * i] + ": " + Synth(nameThenText[2 * i + 1])).ToArray();

        /// <summary>
        /// The chapter's ToString is the text that the recorders read for it.
        /// </summary>
        string Text(int i) => chapters[i].ToString();

        [Fact]
        public async Task WholeFileGoesToOneWav()
        {
            await Run(new FileSingleRecorder(new RecordingFile { File = file, OutFile = Path.Combine(dir, "all.wav") }, voice, encoder, cache, play));

            // The single file's sample count must equal the sum of the chapters synthesised one by
            // one, so joining them adds no gap or padding.
            Assert.Equal(new[] { "all: " + chapters.Sum(c => Synth(c.ToString())) }, Written());
        }

        [Fact]
        public async Task FilePerChapterWritesNumberedChapterFiles()
        {
            await Run(new FileAllChapterRecorder(new RecordingFile { File = file, IsPerChapter = true, OutFolder = dir }, voice, encoder, cache, play));

            // Files are numbered from 1 in chapter order and named after the chapter. The headless
            // first chapter takes the document's file name.
            Assert.Equal(Expected("1_doc", Text(0), "2_二", Text(1), "3_表1", Text(2)), Written());
        }

        [Fact]
        public async Task CheckedChaptersGoToAFolderAndOneChapterToOneFile()
        {
            // Chosen chapters written to a folder keep their place in the document, so the third
            // chapter is "3_表1" even though only two chapters are recorded. A single chapter given
            // OutFile is written to that path without a number.
            await Run(new ChapterRecorder(new RecordingChapters { File = file, Chapters = new[] { chapters[0], chapters[2] }, OutFolder = dir }, voice, encoder, cache, play));
            await Run(new ChapterRecorder(new RecordingChapters { File = file, Chapters = new[] { chapters[1] }, OutFile = Path.Combine(dir, "one.wav") }, voice, encoder, cache, play));

            Assert.Equal(Expected("1_doc", Text(0), "3_表1", Text(2), "one", Text(1)), Written());
        }

        [Fact]
        public async Task AChapterRecordedAloneReadsTheSettingsOfTheUncheckedChaptersBeforeIt()
        {
            // The first chapter slows the reading; settings are read from the file's start.
            var m = DocumentManagerTest.Manager(folders);
            // The separate "slow" folder keeps this document from overwriting the doc.docx written
            // by InitializeAsync.
            await m.OpenFile(WriteDocx(Directory.CreateDirectory(Path.Combine(folders.TempFolder, "slow")).FullName, "＜速さ：：1＞あい。"));
            var f = m.CurrentFile;
            await Run(new FileAllChapterRecorder(new RecordingFile { File = f, IsPerChapter = true, OutFolder = dir }, voice, encoder, cache, play));
            await Run(new ChapterRecorder(new RecordingChapters { File = f, Chapters = new[] { f.Document.ChapterTree.GetAllChapters().ElementAt(1) }, OutFile = Path.Combine(dir, "one.wav") }, voice, encoder, cache, play));

            var w = Written();
            // Ordinal order gives 1_doc, 2_二, 3_表1, one. So w[1] is the second chapter from the
            // whole-file run and w[3] is the same chapter recorded alone, and equal counts show
            // both were read at the same speed.
            Assert.Equal(w[1].Replace("2_二", "one"), w[3]);
        }

        [Fact]
        public async Task DelimitersCutTheFileIntoNumberedPieces()
        {
            var n = Environment.NewLine;
            var delims = new[] { "。", n };
            // Each delimiter ends a piece and stays in it. Paragraph and cell breaks arrive as
            // newlines, so "二" and the cells without "。" are synthesised with a trailing newline
            // that their file names leave out. The newline right after a "。" gives no file of its
            // own.
            await Run(new FileSingleDelimiterRecorder(new RecordingDelimiter { File = file, Delimiters = delims, OutFolder = dir }, voice, encoder, cache, play));

            Assert.Equal(Expected("1_あい。", "あい。", "2_うえお。", "うえお。", "3_二", "二" + n, "4_かきく。", "かきく。",
                "5_さ", "さ" + n, "6_しし", "しし" + n, "7_すすす", "すすす" + n, "8_せ。", "せ。", "9_せせ", "せせ"), Written());
        }

        [Fact]
        public async Task DelimitersPerChapterGoToAFolderPerChapter()
        {
            var n = Environment.NewLine;
            var delims = new[] { "。", n };
            // The pieces are numbered again from 1 inside a folder for each chapter, and the
            // folders are named like the per-chapter files.
            await Run(new FileAllChapterDelimiterRecorder(new RecordingDelimiter { File = file, Delimiters = delims, OutFolder = dir }, voice, encoder, cache, play));

            Assert.Equal(Expected("1_doc/1_あい。", "あい。", "1_doc/2_うえお。", "うえお。", "2_二/1_二", "二" + n, "2_二/2_かきく。", "かきく。",
                "3_表1/1_さ", "さ" + n, "3_表1/2_しし", "しし" + n, "3_表1/3_すすす", "すすす" + n, "3_表1/4_せ。", "せ。", "3_表1/5_せせ", "せせ"), Written());
        }

        [Fact]
        public async Task DelimitersCutOneChapter()
        {
            // Only the given chapter is cut, and only at "。".
            await Run(new ChapterDelimiterRecorder(new RecordingDelimiter { File = file, Chapter = chapters[0], Delimiters = new[] { "。" }, OutFolder = dir }, voice, encoder, cache, play));

            Assert.Equal(Expected("1_あい。", "あい。", "2_うえお。", "うえお。"), Written());
        }

        /// <summary>
        /// Cell files are named with the prefix, a two-digit reading number and the cell address
        /// (column letter, then row number). Horizontal reads across each row, Vertical down each
        /// column, and "せ。せせ" stays whole because no delimiter is given.
        /// </summary>
        [Theory]
        [InlineData(TableReadMode.Horizontal, "c01_A1", "さ", "c02_B1", "しし", "c03_A2", "すすす", "c04_B2", "せ。せせ")]
        [InlineData(TableReadMode.Vertical, "c01_A1", "さ", "c02_A2", "すすす", "c03_B1", "しし", "c04_B2", "せ。せせ")]
        public async Task CellsGoToOneFileEachInReadingOrder(TableReadMode mode, params string[] expected)
        {
            await Run(new TableRecorder(new RecordingCell { File = file, Chapter = chapters[2], Prefix = "c", TableReadMode = mode, OutFolder = dir }, voice, encoder, cache, play));

            Assert.Equal(Expected(expected), Written());
        }

        [Fact]
        public async Task DelimitersCutEachCell()
        {
            // A piece number follows a hyphen after the cell name. Only the last cell contains
            // "。", so only it splits in two.
            await Run(new TableWithDelimiterRecorder(new RecordingCellAndDelimiter { File = file, Chapter = chapters[2], Prefix = "c", Delimiters = new[] { "。" }, OutFolder = dir }, voice, encoder, cache, play));

            Assert.Equal(Expected("c01_A1-1", "さ", "c02_B1-1", "しし", "c03_A2-1", "すすす", "c04_B2-1", "せ。", "c04_B2-2", "せせ"), Written());
        }

        [Fact]
        public async Task CellNumbersOfAHundredCellsTakeThreeDigitsSoNamesSortInReadingOrder()
        {
            var path = Path.Combine(folders.TempFolder, "100.docx");
            using (var d = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
                d.AddMainDocumentPart().Document = new W.Document(new W.Body(new W.Table(Enumerable.Range(0, 10).Select(r =>
                    new W.TableRow(Enumerable.Range(0, 10).Select(c => new W.TableCell(new W.Paragraph(new W.Run(new W.Text("あ"))))))))));
            var m = DocumentManagerTest.Manager(folders);
            await m.OpenFile(path);
            // Single fails unless the document, which holds only a table, becomes exactly one
            // chapter.
            var table = m.CurrentFile.Document.ChapterTree.GetAllChapters().Single();

            await Run(new TableRecorder(new RecordingCell { File = m.CurrentFile, Chapter = table, Prefix = "c", OutFolder = dir }, voice, encoder, cache, play));
            await Run(new TableWithDelimiterRecorder(new RecordingCellAndDelimiter { File = m.CurrentFile, Chapter = table, Prefix = "d", Delimiters = new[] { "。" }, OutFolder = dir }, voice, encoder, cache, play));

            // For example, i = 0 gives "001_A1", i = 10 gives "011_A2" and i = 99 gives "100_J10".
            // Three digits make "010" sort before "100" in ordinal order, and every "c" name sorts
            // before every "d" name.
            var cells = Enumerable.Range(0, 100).Select(i => (i + 1).ToString("D3") + "_" + (char)('A' + i % 10) + (i / 10 + 1)).ToArray();
            // Only the names are compared, so the sample count after the colon is dropped.
            Assert.Equal(cells.Select(c => "c" + c).Concat(cells.Select(c => "d" + c + "-1")), Written().Select(w => w.Split(':')[0]));
        }
    }
}
