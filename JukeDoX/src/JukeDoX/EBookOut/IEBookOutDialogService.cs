using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.EBookOut
{
    /// <summary>
    /// 電子書籍画像出力のGUIを扱うインターフェイス。
    /// </summary>
    interface IEBookOutDialogService
    {
        /// <summary>
        /// 文書を指定して、GUIを開く。
        /// </summary>
        void ShowDialog(DocumentFile file);

        /// <summary>
        /// デフォルトの出力先を取得する。
        /// </summary>
        string DefaultOutFolder { get; }

        /// <summary>
        /// 出力先を指定するダイアログを開く。
        /// </summary>
        string Select(string folder);
    }
}
