/*
 * Checks DocumentSaver's save-as path: the name it proposes to the save dialog, the path it writes
 * to and the paragraphs of the written docx. SaveTo answers the dialog with its preset Path and
 * records the name it was offered, so both sides of the exchange can be asserted.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Documents.Texts.Text;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Playback;
using DocumentFormat.OpenXml.Packaging;
using Xunit;

namespace JukeDoX.Tests
{
    // The save dialog's answer: the given path
    internal class SaveTo : ISaveDocumentDialogService
    {
        /// <summary>
        /// Proposed is overwritten on every ShowSaveDocument call; Path is returned as set, or null
        /// if never set.
        /// </summary>
        public string Proposed, Path;
        public string ShowSaveDocument(string name) { Proposed = name; return Path; }
    }

    public class DocumentSaverTest
    {
        [Fact]
        public async Task SaveAsWritesDocxWhoseParagraphsAreTheText()
        {
            // A fresh random folder under the temp path keeps a.txt and b.docx from clashing with
            // files from earlier runs.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var txt = Path.Combine(dir, "a.txt");
            // The empty middle line must come out as an empty paragraph.
            File.WriteAllText(txt, "一行目\r\n\r\n三行目");
            var read = new AozoraTextReader(TextAozoraRubyMode.KanjiFirst).Read(txt);
            // The saver works from DocumentData built from the reader's chapter tree and
            // properties, not from the text file.
            var file = new DocumentFile(txt) { Document = new DocumentData(read.ChapterTree, read.Properties, new PlaybackSetting()) };
            var dialog = new SaveTo { Path = Path.Combine(dir, "b.docx") };

            var saved = await new DocumentSaver(new WriterSelector(), dialog).CreateNew(file);

            // The proposal keeps the source folder and base name with a .docx extension, while the
            // file is written where the dialog pointed.
            Assert.Equal(Path.Combine(dir, "a.docx"), dialog.Proposed);
            Assert.Equal(dialog.Path, saved);
            using (var doc = WordprocessingDocument.Open(saved, false))
            {
                var paragraphs = doc.MainDocumentPart.Document.Body.Elements<DocumentFormat.OpenXml.Wordprocessing.Paragraph>();
                // Each text line, including the empty one, becomes one body paragraph in order.
                Assert.Equal(new[] { "一行目", "", "三行目" }, paragraphs.Select(p => p.InnerText));
            }
        }

        [Fact]
        public async Task SaveAsOfNewTextProposesDocumentsNotTheTempFolder()
        {
            // Path stays null, so the dialog answers without a path.
            var dialog = new SaveTo();
            var m = DocumentManagerTest.Manager(new AppFolders(), dialog: dialog);
            await m.NewFile();

            // With no path chosen, SaveDocument returns false.
            Assert.False(await m.SaveDocument(m.CurrentFile));

            // For a new temporary file the proposed folder is the user's Documents folder, not the
            // temp folder, keeping the temp file's base name with .docx.
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), Path.GetFileNameWithoutExtension(m.CurrentFile.FilePath) + ".docx"), dialog.Proposed);
        }
    }
}
