using System.IO;
using System.Threading.Tasks;
using Cydevex.JukeDoX;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.ViewModels;
using Xunit;

namespace JukeDoX.Tests
{
    public class SavingDocumentFileTest
    {
        class SaveTo : ISaveDocumentDialogService
        {
            public string Path;
            public string ShowSaveDocument(string name) => Path;
        }

        [Fact]
        public async Task SaveWritesTheFileThroughTheManagerAndShowsItSaved()
        {
            var folders = new AppFolders();
            var dir = folders.UserRomingFolder;
            var setting = new ReaderSetting();
            var saveTo = new SaveTo { Path = Path.Combine(dir, "b.docx") };
            var docman = new DocumentManager(new DocumentConfig(folders), new DocumentNotifier(), new AutoRubySaver(setting, null),
                new ReaderSelector(setting, new DocumentReadCacheService(folders)), new WriterSelector(), saveTo, new PlaybackSetting());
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
