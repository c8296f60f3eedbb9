/*
 * Holds the document and range to record, and returns OutFile after creating its parent folder so
 * the recording can be written there.
 */
using System.IO;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Recording
{
    public class RecordingSelection
    {
        public DocumentFile File { get; set; }
        public DocumentRange Selection { get; set; }
        public string OutFile { get; set; }

        public string GetPath()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(OutFile));
            return OutFile;
        }
    }
}
