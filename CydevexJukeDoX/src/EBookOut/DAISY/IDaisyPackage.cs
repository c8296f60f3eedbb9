using System;
using Cydevex.Voices;

namespace Cydevex.JukeDoX.EBookOut.DAISY
{
    /// <summary>
    /// What the chapter writers take from the package: the splitter, the audio files and the
    /// copied resources.
    /// </summary>
    internal interface IDaisyPackage
    {
        ITextSplitter Splitter { get; }

        AudioInfo SaveAudio(string text, string textBefore);

        string SaveResource(Uri source);
    }
}
