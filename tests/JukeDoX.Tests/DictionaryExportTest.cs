/*
 * Writes voice dictionary entries out with DictionaryWriter and reads them back with
 * DictionaryReader, and checks that Shift JIS bytes decode to the same kind of entry. In both
 * tests the reader gets text from ReadAsText().ToTextReader(), so the bytes are already decoded
 * when DictionaryReader parses lines.
 */
using System.IO;
using System.Text;
using Cydevex.IO;
using Cydevex.JukeDoX.Controls.Voice.ViewModels;
using Cydevex.Voices.Dictionary;
using Xunit;

namespace JukeDoX.Tests
{
    public class DictionaryExportTest
    {
        [Fact]
        public void ExportedEntriesImportUnchanged()
        {
            var dic = new DummyDictionary("dic");
            dic.Register(new VoiceDictionaryEntry { Word = "東京", Reading = "トーキョー", Kind = VoiceDictionaryEntryKinds.PlaceName });
            var path = Path.GetTempFileName();
            // The writer is disposed before the file is reopened, so everything it wrote is on
            // disk when it is read back.
            using (var w = new DictionaryWriter(path))
            {
                w.Write(dic);
            }

            using (var fs = File.OpenRead(path))
            using (var r = new DictionaryReader(fs.ReadAsText().ToTextReader()))
            {
                // Assert.Equal compares the two sequences element by element, so each entry read
                // back must equal the registered one by value, not by reference.
                Assert.Equal(dic, r.GetEntries());
            }
        }

        [Fact]
        public void ShiftJisFileIsRead()
        {
            // One tab-separated line holds the word, the reading, the kind name and a fourth
            // field, encoded with code page 932.
            var bytes = Encoding.GetEncoding(932).GetBytes("猫\tネコ\t普通名詞\t0");
            using (var r = new DictionaryReader(new MemoryStream(bytes).ReadAsText().ToTextReader()))
            {
                Assert.Equal(new[] { new VoiceDictionaryEntry { Word = "猫", Reading = "ネコ", Kind = VoiceDictionaryEntryKinds.Noun } }, r.GetEntries());
            }
        }
    }
}
