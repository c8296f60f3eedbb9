using Cydevex.Audio;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Recording;
using Cydevex.JukeDoX.ViewModels;
using Xunit;

namespace JukeDoX.Tests
{
    public class SelectCellDelimiterDialogViewModelTest
    {
        [Fact]
        public void ResultHasZeroBasedRangePrefixFolderAndEnabledDelimiters()
        {
            var data = new JDXTableData { new System.Collections.Generic.List<string> { "a", "b" }, new System.Collections.Generic.List<string> { "c", "d" } };
            var chapter = new JDXChapter { Name = "表1", Table = new JDXTable(data) };
            var file = RecordingDialogViewModelTest.Doc("doc.xlsx", chapter);
            var def = new DefaultSavePath(file, chapter, new EncodeSetting());
            var vm = new SelectCellDelimiterDialogViewModel(def, f => f);
            vm.Cell.RowFrom.Value = 2;
            vm.Cell.ColumnTo.Value = 1;
            vm.Cell.Prefix.Value = "p";
            vm.Cell.IsHorizontal.Value = false;
            vm.Delimiter.Delimiters[2].IsEnabled = true;
            vm.Delimiter.Delimiters[1].IsEnabled = true;

            var r = vm.GetResult();

            Assert.Equal(new[] { 1, 2, 0, 0 }, new[] { r.SelectedCell.RowFrom, r.SelectedCell.RowTo, r.SelectedCell.ColumnFrom, r.SelectedCell.ColumnTo });
            Assert.Equal("p", r.Prefix);
            Assert.Equal(TableReadMode.Vertical, r.TableReadMode);
            Assert.Equal(def.GetFolder(), r.OutFolder);
            Assert.Equal(new[] { "。", "、" }, r.Delimiters);
            Assert.Same(chapter, r.Chapter);
            Assert.Same(file, r.File);
        }
    }
}
