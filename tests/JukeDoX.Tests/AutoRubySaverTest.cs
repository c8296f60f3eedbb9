/*
 * Loads an Aozora-format text with automatic ruby registration on. It checks that each reading
 * lands in the dictionary of the voice that reads that word.
 */
using System.IO;
using System.Threading.Tasks;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Documents.Texts.Text;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Voices;
using Xunit;

namespace JukeDoX.Tests
{
    public class AutoRubySaverTest
    {
        private const string Ja = "Stand-in Speech Platform Voice (ja-JP)";

        [Fact]
        public async Task LoadRegistersRubyForTheVoiceThatReadsIt()
        {
            var folders = new AppFolders();
            var vc = new VoiceControl(new VoiceControlInitInfo(folders), new VoiceSetting());
            var path = Path.Combine(folders.TempFolder, "a.txt");
            // The first ruby is read by the default voice. The voice tag switches to the Ja voice
            // before 漢字, so that ruby belongs to that voice's language dictionary.
            File.WriteAllText(path, "｜青空《あおぞら》\r\n＜音声：：" + Ja + "＞漢字《かんじ》");
            var setting = new ReaderSetting { AutoRegisterRuby = true };
            var file = new DocumentFile(path);

            var loader = new DocumentLoader(file, new AozoraTextReader(setting.TextAozoraRubyMode), new DocumentNotifier(), new AutoRubySaver(setting, vc), new PlaybackSetting());
            Assert.True(await loader.Load());

            Assert.True(file.HasLoadingInfo);
            // Readings are stored in katakana, and 漢字 must stay out of the FineSpeech dictionary
            // used for the first word.
            Assert.Equal("アオゾラ", vc.FineSpeech.Dictionary.Get("青空").Reading);
            Assert.False(vc.FineSpeech.Dictionary.Contains("漢字"));
            Assert.Equal("カンジ", vc.SAPI.Dictionaries[vc.SAPI.GetLanguage(Ja)].Get("漢字").Reading);
        }
    }
}
