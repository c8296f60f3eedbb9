/*
 * Contract for splitting text into pieces and finding the next or previous index from a position
 * within a length.
 */
using System.Collections.Generic;

namespace Cydevex.Voices
{
    public interface ITextSplitter
    {
        IEnumerable<string> Split(string str);
        int GetNextIndex(string text,int startIndex,int len);
        int GetPrevIndex(string text, int endIndex, int len);

    }
}
