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

            XDocument Load(string name) => XDocument.Load(XmlReader.Create(Path.Combine(dir, name), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }));
            var links = Load("ncc.html").Descendants().Where(e => e.Name.LocalName == "a").ToArray();
            Assert.Equal(new[] { "doc", "二", "表1" }, links.Select(a => a.Value));
            var smils = Enumerable.Range(1, 3).Select(i => "smil" + i + ".smil").ToArray();
            Assert.Equal(smils.Select(f => f + "#" + Load(f).Descendants("text").First().Attribute("id").Value), links.Select(a => (string)a.Attribute("href")));
            var pars = smils.SelectMany(f => Load(f).Descendants("par")).ToArray();
            var spans = pars.Select(p => ((string)p.Element("text").Attribute("src")).Split('#'))
                .Select(h => Load(h[0]).Descendants().Single(e => (string)e.Attribute("id") == h[1]).Value);
            Assert.Equal("あい。うえお。二かきく。さししすすすせ。せせ", string.Concat(spans));
            Assert.Equal("二", Load("text2.html").Descendants().First(e => e.Name.LocalName == "h1").Value.Trim());
            Assert.All(pars, p => Assert.True(File.Exists(Path.Combine(dir, (string)p.Element("audio").Attribute("src")))));
            Assert.Equal(pars.Length, Directory.GetFiles(dir, "*.wav").Length);
        }
    }
}
