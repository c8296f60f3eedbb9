/*
 * Collects the settings for recording a range of table cells: output folder, file-name prefix, a
 * 1-based row and column range, and reading direction. These are seeded from the DefaultSavePath
 * and the table's current selection. OK is enabled only while folder and prefix are non-blank and
 * all four bounds are at least 1. GetResult turns the 1-based values back into a 0-based GridRange
 * and packs everything into a RecordingCell. The view listens to RequestClose to close and to
 * decide whether to call GetResult.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.Recording;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace Cydevex.JukeDoX.Dialog.Recording.ViewModels
{
    public class SelectCellDialogViewModel
    {
        public event EventHandler<bool> RequestClose;

        public SelectCellDialogViewModel(DefaultSavePath def, Func<string, string> selectFolder)
        {
            Def = def;
            this.WindowTitle = new Reactive.Bindings.ReactiveProperty<string>("セル録音");
            this.Folder = new Reactive.Bindings.ReactiveProperty<string>(def.GetFolder());
            this.Prefix = new Reactive.Bindings.ReactiveProperty<string>(def.Chapter.Name);
            var table = def.Chapter.Table;
            // RowMax and ColumnMax only feed the labels; the OK check below never compares the
            // bounds against them.
            this.RowMax = new Reactive.Bindings.ReactiveProperty<int>(table.GetRowCount() + 1);
            this.RowLabel = this.RowMax.Select(i => $"録音する行 (上限{i})").ToReactiveProperty();
            this.ColumnMax = new Reactive.Bindings.ReactiveProperty<int>(table.GetColumnCount() + 1);
            this.ColumnLabel = this.ColumnMax.Select(i => $"録音する列 (上限{i})").ToReactiveProperty();
            // With no selection the whole table is proposed, e.g. GetRowCount() of 10 gives rows 1
            // to 11.
            if (table.SelectedRange == null)
            {
                this.RowFrom = new Reactive.Bindings.ReactiveProperty<int>(1);
                this.RowTo = new Reactive.Bindings.ReactiveProperty<int>(table.GetRowCount() + 1);
                this.ColumnFrom = new Reactive.Bindings.ReactiveProperty<int>(1);
                this.ColumnTo = new Reactive.Bindings.ReactiveProperty<int>(table.GetColumnCount() + 1);
            }
            else
            {
                // A negative selection bound leaves that side open and takes the full-table
                // default; any other bound is a 0-based index shown 1-based, e.g. RowFrom 2
                // becomes 3.
                this.RowFrom = new Reactive.Bindings.ReactiveProperty<int>(table.SelectedRange.RowFrom >= 0 ? table.SelectedRange.RowFrom + 1 : 1);
                this.RowTo = new Reactive.Bindings.ReactiveProperty<int>(table.SelectedRange.RowTo >= 0 ? table.SelectedRange.RowTo + 1 : table.GetRowCount() + 1);
                this.ColumnFrom = new Reactive.Bindings.ReactiveProperty<int>(table.SelectedRange.ColumnFrom >= 0 ? table.SelectedRange.ColumnFrom + 1 : 1);
                this.ColumnTo = new Reactive.Bindings.ReactiveProperty<int>(table.SelectedRange.ColumnTo >= 0 ? table.SelectedRange.ColumnTo + 1 : table.GetColumnCount() + 1);
            }
            this.IsHorizontal = new Reactive.Bindings.ReactiveProperty<bool>(true);
            this.SelectFolder = new Reactive.Bindings.ReactiveCommand();
            // A cancelled folder picker returns null and keeps the folder.
            this.SelectFolder.Subscribe(_ => this.Folder.Value = selectFolder(this.Folder.Value) ?? this.Folder.Value);

            var folderIsNotEmpty = this.Folder.Select(s => !string.IsNullOrWhiteSpace(s));
            var prefixIsNotEmpty = this.Prefix.Select(s => !string.IsNullOrWhiteSpace(s));
            var rowFromIsOK = this.RowFrom.Select(i => i >= 1);
            var rowToIsOK = this.RowTo.Select(i => i >= 1);
            var columnFromIsOK = this.ColumnFrom.Select(i => i >= 1);
            var columnToIsOK = this.ColumnTo.Select(i => i >= 1);
            // Each ReactiveProperty emits its current value on subscription, so the combined check
            // holds a state from the start; OK turns on only while all six conditions are true.
            this.Ok = new[] { folderIsNotEmpty, prefixIsNotEmpty, rowFromIsOK, rowToIsOK, columnFromIsOK, columnToIsOK }.CombineLatestValuesAreAllTrue().ToReactiveCommand();
            this.Ok.Subscribe(() => RequestClose?.Invoke(this, true));
            this.Cancel = new Reactive.Bindings.ReactiveCommand();
            this.Cancel.Subscribe(() => RequestClose?.Invoke(this, false));
        }

        [Obsolete]
        public SelectCellDialogViewModel()
        {
        }

        public Reactive.Bindings.ReactiveProperty<string> WindowTitle { get; }

        public Reactive.Bindings.ReactiveProperty<string> Folder { get; }

        public Reactive.Bindings.ReactiveProperty<string> Prefix { get; }

        public Reactive.Bindings.ReactiveProperty<int> RowMax { get; }

        public Reactive.Bindings.ReactiveProperty<string> RowLabel { get; }
        public Reactive.Bindings.ReactiveProperty<int> RowFrom { get; }

        public Reactive.Bindings.ReactiveProperty<int> RowTo { get; }

        public Reactive.Bindings.ReactiveProperty<int> ColumnMax { get; }

        public Reactive.Bindings.ReactiveProperty<string> ColumnLabel { get; }

        public Reactive.Bindings.ReactiveProperty<int> ColumnFrom { get; }

        public Reactive.Bindings.ReactiveProperty<int> ColumnTo { get; }

        public Reactive.Bindings.ReactiveProperty<bool> IsHorizontal { get; }

        public Reactive.Bindings.ReactiveCommand SelectFolder { get; }

        public Reactive.Bindings.ReactiveCommand Ok { get; }

        public Reactive.Bindings.ReactiveCommand Cancel { get; }

        /// <summary>
        /// Kept so GetResult can copy the chapter and document file into the result.
        /// </summary>
        private DefaultSavePath Def { get; }

        public RecordingCell GetResult()
        {
            var outFolder = this.Folder.Value;
            var prefix = this.Prefix.Value;
            // The reverse of the constructor's +1 mapping, e.g. a shown row 3 becomes index 2;
            // open ends that were filled with defaults come back as concrete indices, not
            // negatives.
            var selectedRange = new Cydevex.JukeDoX.Documents.GridRange()
            {
                RowFrom = this.RowFrom.Value - 1,
                RowTo = this.RowTo.Value - 1,
                ColumnFrom = this.ColumnFrom.Value - 1,
                ColumnTo = this.ColumnTo.Value - 1
            };
            // Horizontal is the default because IsHorizontal starts true.
            var tableReadMode = this.IsHorizontal.Value ? Cydevex.JukeDoX.Playback.TableReadMode.Horizontal : Cydevex.JukeDoX.Playback.TableReadMode.Vertical;

            return new RecordingCell
            {
                Chapter = this.Def.Chapter,
                File = this.Def.DocFile,
                OutFolder = outFolder,
                Prefix = prefix,
                SelectedCell = selectedRange,
                TableReadMode = tableReadMode,
            };
        }
    }
}
