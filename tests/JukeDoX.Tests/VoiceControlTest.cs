/*
 * Tests how VoiceControl.Synth picks an engine and handles tags, comparing its output byte for
 * byte with the FineSpeech and SAPI engines called directly. A pause tag yields silence, and
 * untagged text goes to FineSpeech by default. A voice tag switches to SAPI, and because the
 * setting is passed by ref, the switch lasts for later calls.
 */
using Cydevex.JukeDoX.Voices;
using Cydevex.JukeDoX3Personal.Voice.Utility;
using Xunit;

namespace JukeDoX.Tests
{
    public class VoiceControlTest
    {
        private const string Ja = "Stand-in Speech Platform Voice (ja-JP)";

        [Fact]
        public void SynthSilencesPausesAndSwitchesEngineByTag()
        {
            var vc = new VoiceControl(new VoiceControlInitInfo(new AppFolders()), new VoiceSetting { SAPIName = Ja });
            var s = vc.Setting.CloneEx();

            // The pause tag's 2 gives 22050 * 2 * 2 = 88200 zero bytes, which is 2 seconds of
            // 16-bit samples at 22050 samples a second.
            Assert.Equal(new byte[22050 * 2 * 2], vc.Synth("＜ポーズ：：2＞", ref s).WaveBuffer);

            var fs = vc.FineSpeech.Synth("あいう", s).WaveBuffer;
            Assert.Equal(fs, vc.Synth("あいう", ref s).WaveBuffer);

            var ms = vc.SAPI.Synth("あいう", s).WaveBuffer;
            // Apply16 changes the buffer in place, so ms becomes the filtered SAPI output that
            // Synth is expected to return.
            SapiNoiseFilter.Apply16(ms);
            Assert.NotEqual(fs, ms);
            Assert.Equal(ms, vc.Synth("＜音声：：" + Ja + "＞あいう", ref s).WaveBuffer);
            // The tag updated s through ref, so the next untagged call must also use SAPI.
            Assert.Equal(VoiceEngine.SAPI, s.DefaultEngine);
            Assert.Equal(ms, vc.Synth("あいう", ref s).WaveBuffer);
        }

        [Fact]
        public void TaggedPieceIsReadByTheVoiceItsTagNames()
        {
            const string En = "Stand-in Speech Platform Voice (en-US)";
            var vc = new VoiceControl(new VoiceControlInitInfo(new AppFolders()), new VoiceSetting { SAPIName = Ja, DefaultEngine = VoiceEngine.SAPI });
            var s = vc.Setting.CloneEx();
            var en = new VoiceSetting { SAPIName = En, DefaultEngine = VoiceEngine.SAPI };

            // The reference comes from a separate setting that names the English voice directly.
            // The tag inside the Japanese setting's text must give the same bytes.
            Assert.Equal(vc.Synth("Hello", ref en).WaveBuffer, vc.Synth("＜音声：：" + En + "＞Hello", ref s).WaveBuffer);
        }
    }
}
