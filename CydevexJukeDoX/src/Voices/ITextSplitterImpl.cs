/*
 * Internal helper that returns a minimum and a maximum index for the span of text starting at
 * startIndex with length len.
 */
using Cydevex.Voices;
using Cydevex.Voices.FineSpeech;

namespace Cydevex.JukeDoX.Voices
{
    internal interface ITextSplitterImpl 
    {
        int GetMinIndex(string text, int startIndex, int len);

        int GetMaxIndex(string text, int startIndex, int len);
    }
}
