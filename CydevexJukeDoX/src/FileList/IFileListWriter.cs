/*
 * Writes a sequence of document files and an index to a path.
 */
using System.Collections.Generic;

namespace Cydevex.JukeDoX.FileList
{
    public interface IFileListWriter
    {
        void Write(string path, IEnumerable<DocumentFile> fl, int index);
    }
}
