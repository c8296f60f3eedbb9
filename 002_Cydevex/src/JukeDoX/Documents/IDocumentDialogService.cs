namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// 文書とプレイリストのファイル選択ダイアログ。取り消されたときは null を返す。
    /// </summary>
    interface IDocumentDialogService
    {
        string ShowDocumentFile();
        string ShowDocumentFolder();
        string ShowLoadPlaylistDialog();
        string ShowSaveLoadPlaylistDialog();
    }
}
