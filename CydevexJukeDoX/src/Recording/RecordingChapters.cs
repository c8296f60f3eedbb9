/*
 * Holds the settings for recording a list of chapters, with one OutFile path and one numbered path
 * per chapter under OutFolder.
 */
using System.Collections.Generic;
using System.IO;

using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.FileList;

using Cydevex.Audio;

namespace Cydevex.JukeDoX.Recording
{
    public class RecordingChapters
    {
        public DocumentFile File { get; set; }
        public IList<JDXChapter> Chapters { get; set; }
        /// <summary>
        /// True when exactly one chapter is listed. Chapters must be set first, or reading this throws.
        /// </summary>
        public bool IsSingle => Chapters.Count == 1;
        public string OutFile { get; set; }

        public string OutFolder { get; set; }

        public string GetOutFile()
        {
            // Creates the parent folder of OutFile before returning it, so callers can write to
            // the path directly.
            Directory.CreateDirectory(Path.GetDirectoryName(OutFile));
            return OutFile;
        }

        public string GetPath(JDXChapter chapter, int i, Codec c)
        {
            // The name is the one-based position and the chapter name, passed through
            // FilePathUtil.GetFileName with 16, then the codec extension: index 0 named "Intro"
            // starts as "1_Intro".
            int no = i + 1;
            string outfile = no + "_" + chapter.Name;
            outfile = FilePathUtil.GetFileName(outfile, 16);
            outfile += c.GetExtension();

            string path = Path.Combine(OutFolder, outfile);
            Directory.CreateDirectory(OutFolder);

            return path;
        }
    }
}
