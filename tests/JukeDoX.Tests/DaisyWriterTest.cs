/*
 * Opens a document through DocumentManagerTest.Manager, exports it with DaisyWriter.Save and reads
 * the output back: ncc.html, the smil files, the text files, the copied image and the wav clips.
 * The first test follows the links from each heading to its SMIL file, its text span and its
 * audio. The second builds a small unpacked EPUB to check heading levels, an image name with a
 * space and the clip-end of a long paragraph.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Cydevex.Audio;
using Cydevex.JukeDoX.EBookOut.DAISY;
using Cydevex.JukeDoX.Voices;
using Xunit;

namespace JukeDoX.Tests
{
    public class DaisyWriterTest
    {
        [Fact]
        public async Task ExportWritesNccSmilTextAndAudioLinkedToEachOther()
        {
            var folders = new AppFolders();
            var m = DocumentManagerTest.Manager(folders);
            await m.OpenFile(RecorderTest.WriteDocx(folders.TempFolder));
            var voice = new VoiceControl(new VoiceControlInitInfo(folders), new VoiceSetting());
            var dir = Path.Combine(folders.TempFolder, "daisy");

            await new DaisyWriter(voice, new VoiceEncoder(new EncodeSetting())).Save(dir, m.CurrentFile, new DaisyInfo { Title = "本", Identifier = "id" });

            // DtdProcessing.Ignore lets files with a DOCTYPE load; the default setting throws on
            // one.
            XDocument Load(string name) => XDocument.Load(XmlReader.Create(Path.Combine(dir, name), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }));
            // Elements are matched by local name, so the namespace of the HTML elements does not
            // matter.
            var links = Load("ncc.html").Descendants().Where(e => e.Name.LocalName == "a").ToArray();
            Assert.Equal(new[] { "doc", "二", "表1" }, links.Select(a => a.Value));
            var smils = Enumerable.Range(1, 3).Select(i => "smil" + i + ".smil").ToArray();
            // Heading n must point into smil n, at the id of its first text element.
            Assert.Equal(smils.Select(f => f + "#" + Load(f).Descendants("text").First().Attribute("id").Value), links.Select(a => (string)a.Attribute("href")));
            var pars = smils.SelectMany(f => Load(f).Descendants("par")).ToArray();
            // Each par's text src has the form file#id, and the element with that id is looked up
            // in that text file. The joined spans must give the whole text in order, with nothing
            // lost or read twice.
            var spans = pars.Select(p => ((string)p.Element("text").Attribute("src")).Split('#'))
                .Select(h => Load(h[0]).Descendants().Single(e => (string)e.Attribute("id") == h[1]).Value);
            Assert.Equal("あい。うえお。二かきく。さししすすすせ。せせ", string.Concat(spans));
            Assert.Equal("二", Load("text2.html").Descendants().First(e => e.Name.LocalName == "h1").Value.Trim());
            Assert.All(pars, p => Assert.True(File.Exists(Path.Combine(dir, (string)p.Element("audio").Attribute("src")))));
            // The wav count must match the clip count exactly, so extra wav files in the folder
            // fail the test.
            Assert.Equal(pars.Length, Directory.GetFiles(dir, "*.wav").Length);
        }

        [Fact]
        public async Task ExportKeepsLongClipTimesImagesWithSpacesAndTheLevelOfAnEmptyChapter()
        {
            // An unpacked EPUB: a long paragraph and an image named with a space, then an empty sub-chapter.
            var folders = new AppFolders();
            var book = Path.Combine(folders.TempFolder, "book");
            // Creates the folder part of name first. For a bare name such as b.opf,
            // GetDirectoryName gives an empty string, and the file goes straight into book.
            void Write(string name, string text) => File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(book, Path.GetDirectoryName(name))).FullName, Path.GetFileName(name)), text);
            var x = "<html xmlns=\"http://www.w3.org/1999/xhtml\"><body>{0}</body></html>";
            Write("META-INF/container.xml", "<container xmlns=\"urn:oasis:names:tc:opendocument:xmlns:container\"><rootfiles><rootfile full-path=\"b.opf\"/></rootfiles></container>");
            // The spine reads a then b, and the nav nests 二 under 一, so b.xhtml becomes an empty
            // sub-chapter one level down.
            Write("b.opf", "<package xmlns=\"http://www.idpf.org/2007/opf\"><manifest><item id=\"n\" href=\"nav.xhtml\" properties=\"nav\"/><item id=\"a\" href=\"a.xhtml\"/>" +
                "<item id=\"b\" href=\"b.xhtml\"/></manifest><spine><itemref idref=\"a\"/><itemref idref=\"b\"/></spine></package>");
            Write("nav.xhtml", string.Format(x, "<nav><ol><li><a href=\"a.xhtml\">一</a><ol><li><a href=\"b.xhtml\">二</a></li></ol></li></ol></nav>"));
            // 600 characters in one paragraph make a long first clip.
            Write("a.xhtml", string.Format(x, "<p>" + new string('あ', 600) + "</p><p><img src=\"図 1.png\"/></p>"));
            Write("b.xhtml", string.Format(x, "<p></p>"));
            new System.Drawing.Bitmap(2, 2).Save(Path.Combine(book, "図 1.png"), System.Drawing.Imaging.ImageFormat.Png);
            var m = DocumentManagerTest.Manager(folders);
            await m.OpenFolder(book);
            var dir = Path.Combine(folders.TempFolder, "daisy");

            await new DaisyWriter(new VoiceControl(new VoiceControlInitInfo(folders), new VoiceSetting()), new VoiceEncoder(new EncodeSetting())).Save(dir, m.CurrentFile, new DaisyInfo { Title = "本", Identifier = "id" });

            XDocument Load(string name) => XDocument.Load(XmlReader.Create(Path.Combine(dir, name), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }));
            // The empty chapter still gets its h2 after the h1, keeping its level in the
            // navigation.
            Assert.Equal(new[] { "h1", "h2" }, Load("ncc.html").Descendants().Single(e => e.Name.LocalName == "body").Elements().Select(e => e.Name.LocalName));
            Assert.True(File.Exists(Path.Combine(dir, "図 1.png")));
            var clip = Load("smil1.smil").Descendants("audio").First();
            // The first clip's clip-end must equal the wav's length in seconds with three
            // decimals. It is written in the invariant culture, so a comma decimal separator never
            // appears.
            using (var w = new NAudio.Wave.WaveFileReader(Path.Combine(dir, (string)clip.Attribute("src"))))
                Assert.Equal(string.Format(CultureInfo.InvariantCulture, "npt={0:0.000}s", w.TotalTime.TotalSeconds), (string)clip.Attribute("clip-end"));
        }
    }
}
