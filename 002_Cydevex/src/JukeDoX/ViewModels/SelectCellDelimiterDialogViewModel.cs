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
    /// 表のセル範囲と区切り文字を指定するダイアログの ViewModel。
    /// 保存先・接頭辞・範囲はセル録音の、区切り文字は区切り録音の ViewModel をそのまま使う。
    /// </summary>
    public class SelectCellDelimiterDialogViewModel
    {
        public event EventHandler<bool> RequestClose;

        public SelectCellDelimiterDialogViewModel(DefaultSavePath def, Func<string, string> selectFolder)
        {
            this.Cell = new SelectCellDialogViewModel(def, selectFolder);
            this.Cell.WindowTitle.Value = "セル区切り録音";
            this.Delimiter = new SelectDelimiterDialogViewModel(def, selectFolder);

            // OK はセル側の条件がそろい、区切り文字が一つ以上有効なときだけ押せる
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
        /// セル録音の結果(0 始まりの範囲)に、有効な区切り文字を加えて返す。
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
