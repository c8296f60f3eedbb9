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
            await m.OpenFile(DocumentManagerTest.Write(folders.TempFolder, "本.txt", "一行目です。\r\n\r\n三行目です。"));
            var voice = new VoiceControl(new VoiceControlInitInfo(folders), new VoiceSetting());
            var dir = Path.Combine(folders.TempFolder, "daisy");

            await new DaisyWriter(voice, new VoiceEncoder(new EncodeSetting())).Save(dir, m.CurrentFile, new DaisyInfo { Title = "本", Identifier = "id" });

            XDocument Load(string name) => XDocument.Load(XmlReader.Create(Path.Combine(dir, name), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }));
            XElement Target(string href)
            {
                var p = href.Split('#');
                return Load(p[0]).Descendants().Single(e => (string)e.Attribute("id") == p[1]);
            }
            Assert.True(File.Exists(Path.Combine(dir, "text1.html")));
            var heading = Target((string)Load("ncc.html").Descendants().Single(e => e.Name.LocalName == "a").Attribute("href"));
            Assert.Equal("text", heading.Name.LocalName);
            var pars = Load("smil1.smil").Descendants("par").ToArray();
            Assert.Equal((string)pars[0].Element("text").Attribute("id"), (string)heading.Attribute("id"));
            var spans = pars.Select(p => Target((string)p.Element("text").Attribute("src")).Value);
            Assert.Equal("一行目です。三行目です。", string.Concat(spans));
            Assert.All(pars, p => Assert.True(File.Exists(Path.Combine(dir, (string)p.Element("audio").Attribute("src")))));
            Assert.Equal(pars.Length, Directory.GetFiles(dir, "*.wav").Length);
        }
    }
}
