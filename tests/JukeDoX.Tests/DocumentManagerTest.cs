/*
 * Exercises DocumentManager as the program uses it: opening text files and folders, creating
 * temporary files, saving and loading playlists, and closing files. Manager assembles the manager
 * from the same service types in every test. Because of that, a playlist saved by one manager can
 * be loaded by a fresh one over the same folders. Input files come from Write, and Files reduces
 * FileList to its paths for comparison.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Cydevex.JukeDoX;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Documents.Texts.Text;
using Cydevex.JukeDoX.Playback;
using Xunit;

namespace JukeDoX.Tests
{
    public class DocumentManagerTest
    {
        readonly AppFolders folders = new AppFolders();

        // The program's own services over the given folders, as App registers them.
        internal static DocumentManager Manager(AppFolders folders, ReaderSetting rs = null, ISaveDocumentDialogService dialog = null)
        {
            // AutoRubySaver and ReaderSelector get the same ReaderSetting instance, so a mode set
            // by a test reaches the reader.
            rs = rs ?? new ReaderSetting();
            // dialog is null unless a test passes one; only the save test needs it.
            return new DocumentManager(new DocumentConfig(folders), new DocumentNotifier(), new AutoRubySaver(rs, null),
                new ReaderSelector(rs, new DocumentReadCacheService(folders)), new WriterSelector(), dialog, new PlaybackSetting());
        }

        internal static string Write(string dir, string name, string text)
        {
            // CreateDirectory returns the existing folder when there is one, so several files can
            // be written into the same folder.
            var path = Path.Combine(Directory.CreateDirectory(dir).FullName, name);
            File.WriteAllText(path, text);
            return path;
        }

        string[] Files(DocumentManager m) => m.FileList.Select(f => f.FilePath).ToArray();

        /// <summary>
        /// Each row gives a ruby mode and the two lines expected. Nothing keeps the ｜ and 《》 markup
        /// as typed. KanjiFirst drops the reading. ReadingFirst puts the reading in place of the
        /// base text.
        /// </summary>
        [Theory]
        [InlineData(TextAozoraRubyMode.Nothing, "｜青空《あおぞら》文庫", "漢字《かんじ》です")]
        [InlineData(TextAozoraRubyMode.KanjiFirst, "青空文庫", "漢字です")]
        [InlineData(TextAozoraRubyMode.ReadingFirst, "あおぞら文庫", "かんじです")]
        public async Task OpenTextFileShowsItsChapterAndTextWithRubyPerMode(TextAozoraRubyMode mode, string line1, string line2)
        {
            var m = Manager(folders, new ReaderSetting { TextAozoraRubyMode = mode });
            var path = Write(folders.TempFolder, "a.txt", "｜青空《あおぞら》文庫\r\n漢字《かんじ》です");

            await m.OpenFile(path);

            Assert.Equal(path, m.CurrentFile.FilePath);
            var chapter = m.CurrentDocument.ChapterTree.GetAllChapters().Single();
            // A plain text file gives a single chapter named after the file without its extension.
            Assert.Equal("a", chapter.Name);
            Assert.Equal(line1 + Environment.NewLine + line2, chapter.ToString());
            // The current chapter after opening is the document's DummyRootChapter, not its one
            // real chapter.
            Assert.Same(m.CurrentDocument.DummyRootChapter, m.CurrentChapter);
        }

        [Fact]
        public async Task OpenFolderOpensItsReadableFilesAndSelectsThem()
        {
            // The folder holds a .txt, a .dat and a .txt inside a subfolder; only the top-level
            // .txt is expected in the list, so subfolders are not searched and the .dat is
            // skipped.
            var dir = Path.Combine(folders.TempFolder, "d");
            var a = Write(dir, "a.txt", "あ");
            Write(dir, "b.dat", "い");
            Write(Path.Combine(dir, "sub"), "c.txt", "う");
            var m = Manager(folders);

            await m.OpenFolder(dir);

            Assert.Equal(new[] { a }, Files(m));
            // The first opened file becomes current and is marked as selected.
            Assert.Same(m.FileList[0], m.CurrentFile);
            Assert.True(m.CurrentFile.IsSelected);
        }

        [Fact]
        public async Task NewAndPasteAreTemporaryFilesDeletedOnDispose()
        {
            var m = Manager(folders);

            // Both new and pasted files are marked IsTemp and live in the config's NewFileFolder.
            await m.NewFile();
            await m.PasteFile("貼り付けた文");

            var paths = Files(m);
            Assert.All(m.FileList, f => Assert.True(f.IsTemp));
            Assert.All(paths, p => Assert.Equal(new DocumentConfig(folders).NewFileFolder, Path.GetDirectoryName(p)));
            Assert.Equal("貼り付けた文", m.CurrentDocument.ChapterTree.GetAllChapters().Single().ToString());
            // Dispose deletes the temporary files from disk.
            m.Dispose();
            Assert.All(paths, p => Assert.False(File.Exists(p)));
        }

        [Fact]
        public async Task PlaylistRestoresFilesAndCurrentFileSkippingTemporaryOnes()
        {
            var list = Path.Combine(folders.UserRomingFolder, "list.jdxpl");
            var a = Write(folders.TempFolder, "a.txt", "あ");
            var b = Write(folders.TempFolder, "b.txt", "い");
            var m = Manager(folders);
            // The list is now: pasted temporary file, a, b. Index 1 (a) is marked as being edited,
            // and index 2 (b) is made current.
            await m.PasteFile("一時");
            await m.OpenFile(a, b);
            m.FileList[1].IsEditting = true;
            m.SetCurrentFileOnly(m.FileList[2]);

            // A new manager loading the playlist gets only a and b, since the temporary file is
            // dropped. b is still current and a keeps its editing flag.
            m.SavePlaylist(list);
            var again = Manager(folders);
            await again.LoadPlaylist(list);

            Assert.Equal(new[] { a, b }, Files(again));
            Assert.Equal(b, again.CurrentFile.FilePath);
            Assert.Equal(new[] { true, false }, again.FileList.Select(f => f.IsEditting));

            // With no current file saved, the reloaded playlist still lists both files and leaves
            // CurrentFile null.
            again.SetCurrentFile(null);
            again.SavePlaylist(list);
            var none = Manager(folders);
            await none.LoadPlaylist(list);
            Assert.Equal(2, none.FileList.Count);
            Assert.Null(none.CurrentFile);
        }

        [Fact]
        public async Task ClosingTheCurrentFileSelectsTheFileTakingItsPlace()
        {
            var m = Manager(folders);
            // Four files a to d, each containing its own name.
            var paths = new[] { "a", "b", "c", "d" }.Select(n => Write(folders.TempFolder, n + ".txt", n)).ToArray();
            await m.OpenFile(paths);
            var f = m.FileList.ToArray();

            // Closing the current f[1] makes f[2], which moves into its place, current.
            m.SetCurrentFileOnly(f[1]);
            m.CloseFile(f[1]);
            Assert.Same(f[2], m.CurrentFile);

            // f[3] is last, so nothing takes its place; f[0] becomes current rather than its
            // neighbour f[2].
            m.SetCurrentFileOnly(f[3]);
            m.CloseFile(f[3]);
            Assert.Same(f[0], m.CurrentFile);

            // Closing all remaining files at once leaves an empty list and no current file.
            m.CloseFile(f[0], f[2]);
            Assert.Null(m.CurrentFile);
            Assert.Empty(m.FileList);
        }
    }
}
