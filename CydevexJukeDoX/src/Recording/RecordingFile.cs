/*
 * Holds the settings for recording a whole document, returning the single OutFile path or a
 * numbered path per chapter under OutFolder, and creates the needed folder first.
 */
using System.IO;

using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.FileList;

using Cydevex.Audio;

namespace Cydevex.JukeDoX.Recording
{
    public class RecordingFile
    {
        public DocumentFile File { get; set; }
        public bool IsPerChapter { get; set; }
        public string OutFile { get; set; }
        public string OutFolder { get; set; }

        public string GetPath()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(OutFile));
            return OutFile;
        }

        public string GetPath(JDXChapter chapter, int i, Codec codec)
        {
            // Named as in RecordingChapters: index 2 named "Outro" starts as "3_Outro" before
            // FilePathUtil.GetFileName and the codec extension.
            int no = i + 1;
            string outfile = no + "_" + chapter.Name;
            outfile = FilePathUtil.GetFileName(outfile, 16);
            outfile += codec.GetExtension();
            string path = Path.Combine(OutFolder, outfile);
            Directory.CreateDirectory(OutFolder);
            return path;
        }
    }
}
