namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// Pickers for documents, folders and playlists; each returns null when cancelled.
    /// </summary>
    interface IDocumentDialogService
    {
        string ShowDocumentFile();
        string ShowDocumentFolder();
        string ShowLoadPlaylistDialog();
        string ShowSaveLoadPlaylistDialog();
    }
}
