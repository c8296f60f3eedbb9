using Reactive.Bindings;
using Cydevex.JukeDoX.FileList;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Cydevex.JukeDoX.ViewModels
{
    /// <summary>
    /// One row of the save prompt shown at exit; the row saves its own document.
    /// </summary>
    internal class SavingDocumentFile
    {
        private readonly DocumentFile file;
        private readonly DocumentManager docman;

        public SavingDocumentFile(DocumentFile file, DocumentManager docman)
        {
            this.file = file;
            this.docman = docman;
            this.FileName = file.FileName;
            this.IsSaved = new ReactiveProperty<bool>(false);
            // A saved row cannot be saved again.
            this.Save = this.IsSaved.Select(b => !b).ToAsyncReactiveCommand();
            this.Save.Subscribe(OnSave);
        }

        /// <summary>
        /// Designer sample row.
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
            // Stays false when the user cancels the choice of where to save.
            this.IsSaved.Value = await docman.SaveDocument(file);
        }
    }
}
