/*
 * Backs the confirmation dialog that lists temporary and edited documents, each wrapped in a
 * SavingDocumentFile together with the DocumentManager. The title and description are computed
 * once at construction from whether each list is non-empty, and they do not change afterwards. OK
 * and Cancel do nothing but raise CloseRequested with true or false, so the subscriber decides
 * what follows.
 */
using Reactive.Bindings;
using Cydevex.JukeDoX.FileList;
using System;
using System.Linq;
using System.Text;

namespace Cydevex.JukeDoX.ViewModels
{
    internal class SaveConfirmDialogViewModel
    {
        public SaveConfirmDialogViewModel(DocumentFile[] temp, DocumentFile[] dirty, DocumentManager docman)
        {
            this.docman = docman;
            // Each incoming DocumentFile gets its own wrapper; an empty input array leaves HasTemp
            // or HasDirty false.
            this.Temp = temp.Select(d => new SavingDocumentFile(d, docman)).ToArray();
            this.Dirty = dirty.Select(d => new SavingDocumentFile(d, docman)).ToArray();
            this.HasTemp = this.Temp.Any();
            this.HasDirty = this.Dirty.Any();
            this.Title = new ReactiveProperty<string>(GetTitle(this.HasTemp, this.HasDirty));
            this.Description = new ReactiveProperty<string>(GetDescription(this.HasTemp, this.HasDirty));
            // Commands are wired only in this constructor; under the obsolete one, OK and Cancel
            // raise no CloseRequested.
            this.OK.Subscribe(() => { this.OnOK(); });
            this.Cancel.Subscribe(() => { this.OnCancel(); });
        }

        /// <summary>
        /// Fills both lists with six fixed sample entries and no DocumentManager, so docman stays
        /// null.
        /// </summary>
        [Obsolete]
        public SaveConfirmDialogViewModel()
        {
            this.Temp = new[] {
                new SavingDocumentFile("ファイル1", false),
                new SavingDocumentFile("ファイル2", true),
                new SavingDocumentFile("ファイル3", true),
                new SavingDocumentFile("ファイル4", false),
                new SavingDocumentFile("ファイル5", true),
                new SavingDocumentFile("ファイル6", false),
             };

            this.Dirty = new[] {
                new SavingDocumentFile("ファイル1", false),
                new SavingDocumentFile("ファイル2", true),
                new SavingDocumentFile("ファイル3", true),
                new SavingDocumentFile("ファイル4", false),
                new SavingDocumentFile("ファイル5", true),
                new SavingDocumentFile("ファイル6", false),
             };

            this.HasTemp = this.Temp.Any();
            this.HasDirty = this.Dirty.Any();
            this.Title = new ReactiveProperty<string>(GetTitle(this.HasTemp, this.HasDirty));
            this.Description = new ReactiveProperty<string>(GetDescription(this.HasTemp, this.HasDirty));
        }

        /// <summary>
        /// The argument is true for OK and false for Cancel; if there is no subscriber, the
        /// commands have no effect.
        /// </summary>
        public event EventHandler<bool> CloseRequested;

        public SavingDocumentFile[] Temp { get; }
        public SavingDocumentFile[] Dirty { get; }
        public bool HasTemp { get; }
        public bool HasDirty { get; }

        public ReactiveCommand OK { get; } = new ReactiveCommand();
        public ReactiveCommand Cancel { get; } = new ReactiveCommand();

        public ReactiveProperty<string> Title { get; }
        public ReactiveProperty<string> Description { get; }

        private void OnOK()
        {
            CloseRequested?.Invoke(this, true);
        }

        private void OnCancel()
        {
            CloseRequested?.Invoke(this, false);
        }

        private readonly DocumentManager docman;

        /// <summary>
        /// For example, only temporary files give the temporary-file title, and both kinds give the
        /// combined title. With both false, the result is an empty string.
        /// </summary>
        private static string GetTitle(bool hasTemp, bool hasDirty)
        {
            if (hasTemp && hasDirty)
            {
                return "JukeDoX ファイル保存確認";
            }
            else if (hasTemp)
            {
                return "JukeDoX 一時ファイル保存確認";
            }
            else if (hasDirty)
            {
                return "JukeDoX 編集ファイル保存確認";
            }
            return "";
        }

        /// <summary>
        /// The temp section comes before the edited section, and the two closing instruction lines
        /// are always appended. With both flags true the text has six lines; with both false, only
        /// the closing two remain.
        /// </summary>
        private static string GetDescription(bool hasTemp, bool hasDirty)
        {
            var message = new StringBuilder();
            if (hasTemp)
            {
                message.AppendLine("プレイリストに一時ファイルが存在します。");
                message.AppendLine("保存していない一時ファイルは、終了と同時に削除されます。");
            }
            if (hasDirty)
            {
                message.AppendLine("プレイリストに編集されたファイルが存在します。");
                message.AppendLine("保存していないファイルの変更は、終了と同時に破棄されます。");
            }
            message.AppendLine("アプリケーションを終了させる場合は、必要なファイルを保存してから終了ボタンを押してください。");
            message.AppendLine("アプリケーションを終了させない場合は、キャンセルボタンを押してください。");

            return message.ToString();
        }
    }
}
