/*
 * Playback cursor over three levels: the list of target document files, the chapters of the
 * current file, and the positions within the current chapter. Callers read TargetDocument,
 * TargetChapter and GetTextToRead for the current state, and step or jump at any level through the
 * Move methods, each of which returns a bool for the caller to test. Only the file-level steps
 * take a loop flag.
 */
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.FileList;
using System.Collections.Generic;



namespace Cydevex.JukeDoX.Playback
{
    public interface IPlaybackContext
    {
        /// <summary>
        /// 現在再生中のファイルを取得
        /// </summary>
        DocumentFile TargetDocument { get; }

        /// <summary>
        /// 再生対象のファイルを取得
        /// </summary>
        IList<DocumentFile> TargetDocuments { get; }

        /// <summary>
        /// 現在再生中のチャプターを取得
        /// </summary>
        JDXChapter TargetChapter { get; }

        /// <summary>
        /// 再生中のテキストを取得
        /// </summary>
        TextToRead GetTextToRead();

        /// <summary>
        /// 現在位置を継続
        /// </summary>
        bool Continue();

        /// <summary>
        /// 次のファイル
        /// </summary>
        /// <param name="loop">ループするかどうか</param>
        bool MoveNextFile(bool loop);


        /// <summary>
        /// 次のチャプター
        /// </summary>
        bool MoveNextChapter();

        /// <summary>
        /// 次のポジション
        /// </summary>
        bool MoveNextPosition();

        /// <summary>
        /// Backward counterpart of MoveNextFile, with the same loop flag.
        /// </summary>
        bool MovePrevFile(bool loop);

        bool MovePrevChapter();

        bool MovePrevPosition();

        bool MoveStartFile();

        bool MoveLastFile();

        bool MoveStartChapter();

        bool MoveLastChapter();
        bool MoveStartPosition();
        bool MoveLastPosition();

        /// <summary>
        /// Unlike the Move methods, the two Seek methods take a target file or chapter and return
        /// nothing.
        /// </summary>
        void SeekToFile(DocumentFile file);
        void SeekToChapter(JDXChapter chapter);
    }
}
