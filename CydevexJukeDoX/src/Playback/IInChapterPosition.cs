/*
 * Internal contract for stepping through the text inside one chapter; every change of position is
 * announced through InChapterPositionChanged, and Current gives the TextToRead at that position.
 */
using System;

using Cydevex.JukeDoX.Documents;

namespace Cydevex.JukeDoX.Playback
{
    internal interface IInChapterPosition
    {
        event EventHandler<PositionChangedEventArgs> InChapterPositionChanged;

        TextToRead Current { get; }

        bool MoveNext();

        bool MovePrev();

        bool MoveToStart();

        bool MoveToEnd();

        void Seek(ParagraphOffset po);
    }
}
