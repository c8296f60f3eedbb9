/*
 * Dialog contract that asks the user where recordings are saved. The choice can be one file, a
 * folder, several files, or a folder plus naming by table cell, by delimited section, or by both.
 * Each Select method takes a default path and returns the user's answer.
 */
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.ChapterList;

namespace Cydevex.JukeDoX.Recording
{
    public interface IRecordingDialogService
    {
        /// <summary>
        /// 保存先のファイルを指定してもらう
        /// </summary>
        string SelectFile(string file);

        /// <summary>
        /// 保存先のフォルダを選択してもらう
        /// </summary>
        string SelectFolder(string folder);

        /// <summary>
        /// 保存先の複数ファイルを指定してもらう
        /// </summary>
        RecordingFile[] SelectFiles(DefaultSavePath[] files);

        /// <summary>
        /// 保存先のフォルダとファイル名を表セル単位指定してもらう
        /// </summary>
        RecordingCell SelectCell(DefaultSavePath folder);

        /// <summary>
        /// 保存先のフォルダとファイル名を区間単位指定してもらう
        /// </summary>
        RecordingDelimiter SelectDelimiter(DefaultSavePath folder);

        /// <summary>
        /// 保存先のフォルダとファイル名を指定してもらう
        /// </summary>
        RecordingCellAndDelimiter SelectCellAndDelimiter(DefaultSavePath folder);

        /// <summary>
        /// Opens a progress view for the given IRecorder and returns a bool to the caller.
        /// </summary>
        bool OpenProgress(IRecorder rec);
    }
}
