using System.IO;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.FileList;
using Cydevex.Audio;

namespace Cydevex.JukeDoX.Recording
{
    public class RecordingDelimiter
    {
        public DocumentFile File { get; set; }
        public JDXChapter Chapter { get; set; }
        public string[] Delimiters { get; set; }
        public string OutFolder { get; set; }

        public string GetPath(string text, int i, Codec c)
        {
            int no = i + 1;
            string outfile = no + "_" + text;
            outfile = FilePathUtil.GetFileName(outfile, 16);
            outfile += c.GetExtension();

            string path = Path.Combine(OutFolder, outfile);
            Directory.CreateDirectory(OutFolder);

            return path;
        }

        /// <summary>
        /// Each chapter gets its own subfolder under OutFolder, named from its one-based number,
        /// "_" and its name, as the chapter files of RecordingFile are.
        /// </summary>
        public string GetPath(string text, JDXChapter chapter, int chapterIndex, int index, Codec c)
        {
            int chapterno = chapterIndex + 1;
            // When chapter is null, the folder name is just the number and "_".
            string chapterfolder = $"{chapterno}_{chapter?.Name}";
            chapterfolder = FilePathUtil.FixName(chapterfolder);
            int no = index + 1;
            string outfile = $"{no}_{text}";
            outfile = FilePathUtil.GetFileName(outfile, 16);
            outfile += c.GetExtension();

            string path = Path.Combine(OutFolder, chapterfolder, outfile);
            // Creates OutFolder and the chapter subfolder together.
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            return path;
        }
    }
}
