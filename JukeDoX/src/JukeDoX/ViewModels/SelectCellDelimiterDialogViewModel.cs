using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.Dialog.Recording.ViewModels;
using Cydevex.JukeDoX.Recording;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace Cydevex.JukeDoX.ViewModels
{
    /// <summary>
    /// Dialog for recording table cells cut at delimiters: the folder, prefix and range come from
    /// the cell dialog's view model, the delimiters from the delimiter dialog's.
    /// </summary>
    public class SelectCellDelimiterDialogViewModel
    {
        public event EventHandler<bool> RequestClose;

        public SelectCellDelimiterDialogViewModel(DefaultSavePath def, Func<string, string> selectFolder)
        {
            this.Cell = new SelectCellDialogViewModel(def, selectFolder);
            this.Cell.WindowTitle.Value = "セル区切り録音";
            this.Delimiter = new SelectDelimiterDialogViewModel(def, selectFolder);

            // OK needs the cell part to be complete and at least one delimiter enabled.
            var cellIsOK = this.Cell.Ok.CanExecuteChangedAsObservable()
                .Select(_ => this.Cell.Ok.CanExecute())
                .StartWith(this.Cell.Ok.CanExecute());
            var delimiterIsOK = this.Delimiter.EnabledDelimiter.ObserveProperty(c => c.Count).Select(c => c >= 1);
            this.Ok = new[] { cellIsOK, delimiterIsOK }.CombineLatestValuesAreAllTrue().ToReactiveCommand();
            this.Ok.Subscribe(() => RequestClose?.Invoke(this, true));
            this.Cancel = new ReactiveCommand();
            this.Cancel.Subscribe(() => RequestClose?.Invoke(this, false));
        }

        public SelectCellDialogViewModel Cell { get; }

        public SelectDelimiterDialogViewModel Delimiter { get; }

        public ReactiveCommand Ok { get; }

        public ReactiveCommand Cancel { get; }

        /// <summary>
        /// The cell result (0-based range) with the enabled delimiters.
        /// </summary>
        public RecordingCellAndDelimiter GetResult()
        {
            var cell = this.Cell.GetResult();
            return new RecordingCellAndDelimiter
            {
                File = cell.File,
                Chapter = cell.Chapter,
                Prefix = cell.Prefix,
                SelectedCell = cell.SelectedCell,
                TableReadMode = cell.TableReadMode,
                Delimiters = this.Delimiter.GetResult().Delimiters,
                OutFolder = cell.OutFolder,
            };
        }
    }
}
