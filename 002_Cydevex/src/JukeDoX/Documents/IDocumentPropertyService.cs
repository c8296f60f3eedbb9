using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// 文書のプロパティダイアログを開く。
    /// </summary>
    interface IDocumentPropertyService
    {
        /// <summary>
        /// 現在の文書のプロパティを表示する。
        /// </summary>
        void ShowPropertyDialog();

        /// <summary>
        /// 指定した文書のプロパティを表示する。
        /// </summary>
        void ShowPropertyDialog(DocumentFile file);
    }
}
