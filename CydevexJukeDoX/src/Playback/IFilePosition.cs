using System;
using System.Collections.Generic;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Playback
{
    /// <summary>
    /// Cursor over the files to play; every Move method reports its outcome as a bool.
    /// </summary>
    internal interface IFilePosition
    {
        event EventHandler<PositionChangedEventArgs> FilePositionChanged;

        DocumentFile Current { get; }

        IList<DocumentFile> Files { get; }

        bool MoveNext();

        bool MovePrev();

        bool MoveToStart();

        bool MoveToEnd();

        void Seek(DocumentFile file);
    }
}
