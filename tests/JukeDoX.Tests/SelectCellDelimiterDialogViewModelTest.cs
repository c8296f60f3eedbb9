/*
 * Checks that the combined cell-and-delimiter dialog enables Ok only while the cell part is
 * complete and at least one delimiter is ticked. Nothing is ticked at first, ticking one delimiter
 * enables Ok, and clearing the prefix disables it again.
 */
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Cydevex.Audio;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Recording;
using Cydevex.JukeDoX.ViewModels;
using Reactive.Bindings;
using Xunit;

namespace JukeDoX.Tests
{
    public class SelectCellDelimiterDialogViewModelTest
    {
        [Fact]
        public void OkNeedsACompleteCellPartAndATickedDelimiter()
        {
            // no UI thread here: a command's state follows its source at once
            ReactivePropertyScheduler.SetDefault(ImmediateScheduler.Instance);
            var chapter = new JDXChapter { Name = "表1", Table = new JDXTable(new JDXTableData { new List<string> { "a" } }) };
            var file = RecordingDialogViewModelTest.Doc("doc.xlsx", chapter);
            // The picker here returns whatever folder it is given.
            var vm = new SelectCellDelimiterDialogViewModel(new DefaultSavePath(file, chapter, new EncodeSetting()), f => f);
            // No delimiter is ticked by default, so Ok starts disabled even though the cell part
            // already has its default prefix.
            Assert.False(vm.Ok.CanExecute());

            vm.Delimiter.Delimiters[1].IsEnabled = true;
            Assert.True(vm.Ok.CanExecute());

            vm.Cell.Prefix.Value = "";
            Assert.False(vm.Ok.CanExecute());
        }
    }
}
