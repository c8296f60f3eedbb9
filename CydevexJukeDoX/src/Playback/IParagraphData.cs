/*
 * Cursor over the readable text of one paragraph, with single steps, jumps to either end, and
 * seeking.
 */
using Cydevex.JukeDoX.Documents;

namespace Cydevex.JukeDoX.Playback
{
    public interface IParagraphData
    {
        TextToRead Current { get; }

        bool MoveEnd();
        bool MoveNext();
        bool MovePrev();
        bool MoveStart();
        void Seek(ParagraphOffset po);
    }

}
