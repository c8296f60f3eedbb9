/*
 * Opens the modal property dialog for either the document manager's current document or a given
 * document file, and returns silently when there is no document to show.
 */
using Cydevex.JukeDoX.Controls.Views;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Documents
{
    public class DocumentPropertyService : IDocumentPropertyService
    {
        private readonly DocumentManager docman;

        public DocumentPropertyService(DocumentManager docman)
        {
            this.docman = docman;
        }

        public void ShowPropertyDialog()
        {
            if (docman.CurrentDocument == null)
                return;
            ShowPropertyDialog(docman.CurrentDocument.Properties);
        }

        public void ShowPropertyDialog(DocumentFile file)
        {
            // A null file and a file whose Document is not loaded both end here without showing
            // anything.
            if (file?.Document == null)
                return;
            ShowPropertyDialog(file.Document.Properties);
        }

        private void ShowPropertyDialog(DocumentProperty props)
        {
            var dlg = new PropertyDialog();
            dlg.VM.Properties = props;
            // ShowDialog blocks until the user closes the dialog.
            dlg.ShowDialog();
        }
    }
}
