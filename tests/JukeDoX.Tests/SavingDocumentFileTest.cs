/*
 * Opens a text file through a document manager whose save dialog answers with b.docx, then saves
 * it through a SavingDocumentFile row. The test checks both the row's IsSaved flag and that a file
 * exists at the dialog's path.
 */
using System.IO;
using System.Threading.Tasks;
using Cydevex.JukeDoX.ViewModels;
using Xunit;

namespace JukeDoX.Tests
{
    public class SavingDocumentFileTest
    {
        [Fact]
        public async Task SaveWritesTheFileThroughTheManagerAndShowsItSaved()
        {
            var folders = new AppFolders();
            var dir = folders.UserRomingFolder;
            // SaveTo is handed to the manager as its dialog, so its Path is where Save must write.
            var saveTo = new SaveTo { Path = Path.Combine(dir, "b.docx") };
            var docman = DocumentManagerTest.Manager(folders, dialog: saveTo);
            var txt = Path.Combine(dir, "a.txt");
            File.WriteAllText(txt, "本文");
            await docman.OpenFile(txt);
            var row = new SavingDocumentFile(docman.CurrentFile, docman);

            await row.Save.ExecuteAsync();

            Assert.True(row.IsSaved.Value);
            Assert.True(File.Exists(saveTo.Path));
        }
    }
}
