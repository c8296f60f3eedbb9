/*
 * Tests the recording dialogs' view models. Each is built from a DefaultSavePath for a document
 * made by Doc, plus folder-picker delegates, and GetResult turns the edited fields into a
 * recording request. Most pickers here return null, so the tests also check that the default
 * folder survives a picker that returns nothing.
 */
using System.IO;
using System.Linq;
using Cydevex.Audio;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Dialog.Recording.ViewModels;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Recording;
using Xunit;

namespace JukeDoX.Tests
{
    public class RecordingDialogViewModelTest
    {
        private static readonly string dir = new AppFolders().TempFolder;

        /// <summary>
        /// Builds the document in memory with the given chapters as top-level children, so no file
        /// has to exist at the path.
        /// </summary>
        internal static DocumentFile Doc(string name, params JDXChapter[] chapters)
        {
            var tree = new JDXChapterTree();
            foreach (var c in chapters) tree.Children.Add(c);
            return new DocumentFile(Path.Combine(dir, name)) { Document = new DocumentData(tree, new DocumentProperty(), new PlaybackSetting()) };
        }

        [Fact]
        public void CellDialogGivesZeroBasedRangeAndKeepsFolderOnCancelledPicker()
        {
            var data = new JDXTableData { new System.Collections.Generic.List<string> { "a", "b" }, new System.Collections.Generic.List<string> { "c", "d" } };
            var chapter = new JDXChapter { Name = "表", Table = new JDXTable(data) { SelectedRange = new GridRange { RowFrom = 1, RowTo = 1, ColumnFrom = 0, ColumnTo = -1 } } };
            var vm = new SelectCellDialogViewModel(new DefaultSavePath(Doc("doc.txt", chapter), chapter, new EncodeSetting()), f => null);
            // The view model shows rows and columns one-based, so row 1 of SelectedRange is shown
            // as 2.
            Assert.Equal(new[] { 2, 2, 1, 3 }, new[] { vm.RowFrom.Value, vm.RowTo.Value, vm.ColumnFrom.Value, vm.ColumnTo.Value });

            var folder = vm.Folder.Value;
            // The picker returns null, so Folder must keep its default value.
            vm.SelectFolder.Execute();
            vm.Prefix.Value = "p";
            // Clearing IsHorizontal is what selects the Vertical reading order.
            vm.IsHorizontal.Value = false;
            var r = vm.GetResult();

            Assert.Equal(folder, r.OutFolder);
            // GetResult converts back to zero-based, so row 2 returns as 1 and column 1 as 0.
            Assert.Equal(new[] { 1, 1, 0, 2 }, new[] { r.SelectedCell.RowFrom, r.SelectedCell.RowTo, r.SelectedCell.ColumnFrom, r.SelectedCell.ColumnTo });
            Assert.Equal("p", r.Prefix);
            Assert.Equal(TableReadMode.Vertical, r.TableReadMode);
        }

        [Fact]
        public void DelimiterDialogGivesTickedDelimitersInTickOrder()
        {
            var chapter = new JDXChapter { Name = "章" };
            var vm = new SelectDelimiterDialogViewModel(new DefaultSavePath(Doc("doc.txt", chapter), chapter, new EncodeSetting()), f => null);
            var folder = vm.Folder.Value;

            // The new delimiter is added at the end of the list. The result follows the order in
            // which delimiters were ticked, not their list position, so "・" comes before the "。"
            // at index 2.
            vm.AddNewDelimiter.Execute();
            vm.Delimiters.Last().Value = "・";
            vm.Delimiters.Last().IsEnabled = true;
            vm.Delimiters[2].IsEnabled = true;
            vm.SelectFolder.Execute();
            var r = vm.GetResult();

            Assert.Equal(new[] { "・", "。" }, r.Delimiters);
            Assert.Equal(folder, r.OutFolder);
            Assert.Same(chapter, r.Chapter);
        }

        [Fact]
        public void FilesDialogGivesEnabledFilesWithTheirPaths()
        {
            // A file with no name before its extension still gets a default folder per chapter.
            var other = Doc(".txt");
            // Only the second delegate returns a folder. It supplies the path that SetPath gives
            // the per-chapter row.
            var vm = new SelectFilesDialogViewModel(new[] { new DefaultSavePath(Doc("doc.txt"), new EncodeSetting()), new DefaultSavePath(other, new EncodeSetting()) },
                f => null, f => Path.Combine(dir, "out"), new RecordingSetting());
            // A disabled row is left out of the result, so Single sees only the second file.
            vm.Items[0].IsEnabled = false;
            vm.Items[1].IsPerChapter = true;
            vm.SetPath.Execute(vm.Items[1]);

            var r = vm.GetResult().Single();

            Assert.Same(other, r.File);
            Assert.True(r.IsPerChapter);
            Assert.Equal(Path.Combine(dir, "out"), r.OutFolder);
        }
    }
}
