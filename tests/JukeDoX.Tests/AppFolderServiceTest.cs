/*
 * Checks that AppFolderService creates its five folders, and that Dispose empties TempFolder,
 * nested folders included, while the folder itself remains.
 */
using System.IO;
using Cydevex.JukeDoX;
using Xunit;

namespace JukeDoX.Tests
{
    public class AppFolderServiceTest
    {
        [Fact]
        public void CreatesItsFoldersAndDisposeDeletesTheTempFiles()
        {
            var f = new AppFolderService();
            Assert.All(new[] { f.ExeFolder, f.SystemFolder, f.UserRomingFolder, f.UserLocalFolder, f.TempFolder },
                d => Assert.True(Directory.Exists(d)));
            // The file sits in a subfolder, so a Dispose that removed only top-level files would
            // fail here.
            var file = Path.Combine(Directory.CreateDirectory(Path.Combine(f.TempFolder, Path.GetRandomFileName())).FullName, "a.txt");
            File.WriteAllText(file, "a");

            f.Dispose();

            Assert.False(File.Exists(file));
            Assert.True(Directory.Exists(f.TempFolder));
        }
    }
}
