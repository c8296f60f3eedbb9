using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// Opens a document's properties dialog.
    /// </summary>
    interface IDocumentPropertyService
    {
        void ShowPropertyDialog();

        void ShowPropertyDialog(DocumentFile file);
    }
}
