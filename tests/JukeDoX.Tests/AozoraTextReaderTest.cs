using System.IO;
using System.Linq;
using Cydevex.JukeDoX.Documents.Texts.Text;
using Xunit;

namespace JukeDoX.Tests
{
    public class AozoraTextReaderTest
    {
        [Theory]
        [InlineData(TextAozoraRubyMode.Nothing, "｜青空《あおぞら》文庫", "漢字《かんじ》です")]
        [InlineData(TextAozoraRubyMode.KanjiFirst, "青空文庫", "漢字です")]
        [InlineData(TextAozoraRubyMode.ReadingFirst, "あおぞら文庫", "かんじです")]
        public void TextFileIsOneChapterOfLinesWithRubyPerMode(TextAozoraRubyMode mode, string line1, string line2)
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            File.WriteAllText(path, "｜青空《あおぞら》文庫\r\n漢字《かんじ》です\r\n");

            var result = new AozoraTextReader(mode).Read(path);

            var chapter = result.ChapterTree.GetAllChapters().Single();
            Assert.Equal(Path.GetFileNameWithoutExtension(path), chapter.Name);
            Assert.Equal(new[] { line1, line2 }, chapter.Section.GetParagraphs().Select(p => p.Text));
            Assert.Equal(mode == TextAozoraRubyMode.Nothing ? 0 : 2, result.Rubies.Count);
        }
    }
}
