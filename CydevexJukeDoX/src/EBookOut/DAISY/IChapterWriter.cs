using System.Threading;

namespace Cydevex.JukeDoX.EBookOut.DAISY
{
    /// <summary>
    /// Writes one chapter into its text and SMIL documents and adds its NCC entry.
    /// </summary>
    internal interface IChapterWriter
    {
        /// <summary>
        /// For the first chapter, whose NCC entry is the title heading.
        /// </summary>
        void SaveFirst(CancellationToken token);

        void Save(CancellationToken token);
    }
}
