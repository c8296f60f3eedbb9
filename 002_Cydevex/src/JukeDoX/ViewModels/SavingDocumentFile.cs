using Reactive.Bindings;
using Cydevex.JukeDoX.FileList;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Cydevex.JukeDoX.ViewModels
{
    /// <summary>
    /// 終了時の保存確認ダイアログの一行。その行から文書を保存できる。
    /// </summary>
    internal class SavingDocumentFile
    {
        private readonly DocumentFile file;
        private readonly DocumentManager docman;

        public SavingDocumentFile(DocumentFile d, DocumentManager docman)
        {
            this.file = d;
            this.docman = docman;
            this.FileName = d.FileName;
            this.IsSaved = new ReactiveProperty<bool>(false);
            // 保存できた行はもう保存しない
            this.Save = this.IsSaved.Select(b => !b).ToAsyncReactiveCommand();
            this.Save.Subscribe(OnSave);
        }

        /// <summary>
        /// デザイナ用
        /// </summary>
        [Obsolete]
        public SavingDocumentFile(string name, bool saved)
        {
            this.FileName = name;
            this.IsSaved = new ReactiveProperty<bool>(saved);
            this.Save = new AsyncReactiveCommand();
        }

        public string FileName { get; }
        public ReactiveProperty<bool> IsSaved { get; }
        public AsyncReactiveCommand Save { get; }

        private async Task OnSave()
        {
            // 保存先の選択を取り消したときは false のまま
            this.IsSaved.Value = await docman.SaveDocument(file);
        }
    }
}
