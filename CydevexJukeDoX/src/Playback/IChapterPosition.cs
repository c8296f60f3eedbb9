using System;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Playback
{
    /// <summary>
    /// Cursor over the chapters of one file; every Move method reports its outcome as a bool.
    /// </summary>
    internal interface IChapterPosition
    {
        event EventHandler<PositionChangedEventArgs> ChapterPositionChanged;

        DocumentFile File { get; }

        JDXChapter Current { get; }

        bool MoveNext();

        bool MovePrev();

        bool MoveToStart();

        bool MoveToEnd();

        void Seek(JDXChapter chapter);
    }
}
