/*
 * Checks that AllSetting.Reset returns every sub-setting of a Settings object to its defaults, by
 * comparing XML serialisations of the changed objects with freshly made ones.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Cydevex.Audio;
using Cydevex.JukeDoX;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Properties;
using Cydevex.JukeDoX.Recording;
using Cydevex.JukeDoX.Voices;
using Cydevex.JukeDoX.WindowManaging;
using Xunit;

namespace JukeDoX.Tests
{
    public class AllSettingTest
    {
        /// <summary>
        /// XmlSerializer writes each public read-write property, so equal strings mean equal
        /// setting values; it is built for the runtime type, so each sub-setting gets its own
        /// serializer.
        /// </summary>
        static string Xml(object o)
        {
            var w = new StringWriter();
            new XmlSerializer(o.GetType()).Serialize(w, o);
            return w.ToString();
        }

        [Fact]
        public void ResetPutsEverySettingBackInPlace()
        {
            // Each sub-setting gets one value away from its default; AutoRegisterRuby is negated
            // from its default, so it differs whichever way it starts.
            var s = new Settings
            {
                ReaderSetting = new ReaderSetting { AutoRegisterRuby = !new ReaderSetting().AutoRegisterRuby },
                VoiceSetting = new VoiceSetting { FSSpeed = 9 },
                EncodeSetting = new EncodeSetting { Codec = Codec.MP3 },
                PlaybackSetting = new PlaybackSetting { IsShufflePlay = true },
                RecordingSetting = new RecordingSetting { RecordFilePerChapter = true },
                ViewSetting = new ViewSetting { TextFontSize = 30 },
                WindowSetting = new WindowSetting { AlwaysShowMenu = true },
            };
            // These references are taken before Reset, so the test passes only if Reset changes
            // these same objects rather than putting new ones on s.
            var held = new object[] { s.ReaderSetting, s.VoiceSetting, s.EncodeSetting, s.PlaybackSetting, s.RecordingSetting, s.ViewSetting, s.WindowSetting };

            new AllSetting(s).Reset();

            var fresh = new object[] { new ReaderSetting(), new VoiceSetting(), new EncodeSetting(), new PlaybackSetting(), new RecordingSetting(), new ViewSetting(), new WindowSetting() };
            Assert.Equal(fresh.Select(Xml), held.Select(Xml));
        }
    }
}
