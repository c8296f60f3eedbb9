using System.IO;
using Cydevex.JukeDoX.FileList;
using Xunit;

namespace JukeDoX.Tests
{
    public class PlaylistTest
    {
        [Fact]
        public void NoCurrentFileReadsBackAsNoIndex()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            new FileListWriter().Write(path, new DocumentFile[0], -1);

            Assert.Equal(-1, new FileListReader().GetItems(path).LastIndex);
        }
    }
}
