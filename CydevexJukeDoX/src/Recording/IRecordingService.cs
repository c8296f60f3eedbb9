/*
 * Recording entry points that parallel the playback targets: automatic, from the caret, the
 * selection, all files, one file, chapters, or table cells, several with a delimiter variant. The
 * four Can properties raise change notifications through INotifyPropertyChanged, and each Record
 * method returns a bool.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.ChapterList;

namespace Cydevex.JukeDoX.Recording
{
    public interface IRecordingService : INotifyPropertyChanged
    {
        bool CanFileRecord { get; }

        bool CanChapterRecord { get; }

        bool CanDelimiterRecord { get; }

        bool CanCellRecord { get; }

        bool RecordAuto();

        bool RecordFromCaret();

        bool RecordSelection();

        bool RecordFiles();

        bool RecordFile(DocumentFile file);

        bool RecordFileWithDelimiter(DocumentFile file);

        /// <summary>
        /// Takes a list of chapters, whereas the delimiter variant takes only one chapter.
        /// </summary>
        bool RecordChapter(DocumentFile file, IList<JDXChapter> chapters);

        bool RecordChapterWithDelimiter(DocumentFile file, JDXChapter chapter);

        bool RecordCells(DocumentFile file, JDXChapter chapter);

        bool RecordCellsWithDelimiter(DocumentFile file, JDXChapter chapter);
    }
}
