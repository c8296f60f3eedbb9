/*
 * Runs FineSpeechVoiceControl over the engine library and system dictionary in the test's base
 * directory. Each Init gets a user dictionary folder under a fresh random temp path. Synthesis
 * tests compare wave buffer lengths and bytes to see how voice tags, mute entries and readings
 * change the output. The user dictionary test reuses one Init for three controls in turn, so each
 * control loads what the previous one saved. The last tests call the engine wrapper and the
 * validators directly.
 */
using System;
using System.IO;
using System.Linq;
using Cydevex.JukeDoX.Voices;
using Cydevex.JukeDoX.Voices.Mute;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.FineSpeech;
using Cydevex.Voices.FineSpeech.UserDictionary;
using Cydevex.Voices.FineSpeech.Wrapper;
using Cydevex.Voices.Tags;
using Xunit;

namespace JukeDoX.Tests
{
    public class FineSpeechTest
    {
        // The stand-in engine and its dic folder are built beside the tests (stubs/AFS3AT3).
        private class Init : IFSInitInfo
        {
            /// <summary>
            /// The engine DLL and the dic folder are looked up in the directory the tests run from.
            /// </summary>
            private static readonly string dir = AppDomain.CurrentDomain.BaseDirectory;
            public string FSDllPath => Path.Combine(dir, "AFS3AT3.DLL");
            public string FSSystemDictionaryFolder => Path.Combine(dir, "dic");
            /// <summary>
            /// The random path is computed once per Init, so every property that reads the user
            /// folder sees the same folder, and a new Init starts with an empty user dictionary.
            /// </summary>
            public string FSUserDictionaryFolder { get; } = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "userdic");
            public string FSLangDictionaryFile => Path.Combine(FSSystemDictionaryFolder, "AFS3TL03.DIC");
            public string FSUserDictionaryFile => Path.Combine(FSUserDictionaryFolder, "word_usr.lad");
        }

        private static FineSpeechVoiceControl Create(Init init, MuteDictionary mute = null)
        {
            // Unless a mute dictionary is passed in, its file lies inside the user dictionary
            // folder.
            var path = Path.Combine(init.FSUserDictionaryFolder, "mute.xml");
            mute = mute ?? new MuteDictionary(new MuteDictionaryReader(path), new MuteDictionaryWriter(path));
            return new FineSpeechVoiceControl(init, new VoiceSetting(), mute, new VoiceTags(), null);
        }

        [Fact]
        public void SynthesisFollowsTextVoiceTagsMuteAndReading()
        {
            var path = Path.GetTempFileName();
            var mute = new MuteDictionary(new MuteDictionaryReader(path), new MuteDictionaryWriter(path));
            using (var vc = Create(new Init(), mute))
            {
                var yuki = vc.Synth("あいう").WaveBuffer;
                // Longer text gives a longer buffer.
                Assert.True(vc.Synth("あいうえおかき").WaveBuffer.Length > yuki.Length);

                // The speaker tag switches voice: the buffer has the same length but different
                // bytes.
                var other = vc.Synth("＜話者：：たかし＞あいう").WaveBuffer;
                Assert.Equal(yuki.Length, other.Length);
                Assert.NotEqual(yuki, other);
                // A tag inside the text splits synthesis, and the result is the two parts' buffers
                // concatenated.
                Assert.Equal(yuki.Concat(other), vc.Synth("あいう＜話者：：たかし＞あいう").WaveBuffer);

                // With えお muted, those characters are dropped: あいえおう sounds exactly like あいう, and
                // えお alone gives an empty buffer.
                mute.Register(new VoiceDictionaryEntry { Word = "えお" });
                Assert.Equal(yuki, vc.Synth("あいえおう").WaveBuffer);
                Assert.Empty(vc.Synth("えお").WaveBuffer);

                // SynthReading takes a katakana reading directly; アイウ gives the same length as
                // あいう.
                Assert.Equal(yuki.Length, vc.SynthReading("アイウ").WaveBuffer.Length);
            }
        }

        [Fact]
        public void UserDictionaryIsRegisteredListedAndRewritten()
        {
            var init = new Init();
            using (var vc = Create(init))
            {
                // Length of 東京 before any user entry, to compare with the length once its reading
                // is registered.
                var plain = vc.Synth("東京").WaveBuffer.Length;
                var e = new VoiceDictionaryEntry { Word = "東京", Reading = "トーキョー" };
                e.SetFSKind(UserDicWordKind.ATTS_D_POS_CHIMEI);
                vc.Dictionary.Register(e);
                vc.Dictionary.Register(new VoiceDictionaryEntry { Word = "ＪＲ", Reading = "ジェーアール", Kind = VoiceDictionaryEntryKinds.ProperNoun });
                // Registering marks the dictionary dirty and Save clears the flag.
                Assert.True(vc.Dictionary.IsDirty());
                vc.Dictionary.Save();
                Assert.False(vc.Dictionary.IsDirty());
                // The registered reading is already in use before this control is disposed.
                Assert.True(vc.Synth("東京").WaveBuffer.Length > plain);
            }
            using (var vc = Create(init))
            {
                // The second control loads the saved file, and the engine word kind set through
                // SetFSKind survives.
                Assert.Equal(UserDicWordKind.ATTS_D_POS_CHIMEI, vc.Dictionary.Get("東京").GetFSKind());
                // Registering the same word again replaces its entry; with ＪＲ removed and saved,
                // the third control sees one entry with the new reading.
                vc.Dictionary.Register(new VoiceDictionaryEntry { Word = "東京", Reading = "トウキョウ", Kind = VoiceDictionaryEntryKinds.PlaceName });
                vc.Dictionary.UnRegister("ＪＲ");
                vc.Dictionary.Save();
            }
            using (var vc = Create(init))
            {
                Assert.Equal("トウキョウ", vc.Dictionary.Single().Reading);
            }
        }

        [Fact]
        public void SpeedIsReadBackApartFromSpeedRate()
        {
            var init = new Init();
            using (var dll = new AFS3AT3(init.FSDllPath))
            using (var instances = new FineSpeechInstanceCollection(init) { new FineSpeechWrapper(dll, new FSVoiceFactory(init).Create().First()) })
            {
                // Speed and speed rate are set separately; reading speed back still gives 2, so
                // setting the rate leaves the stored speed untouched.
                instances.SetSpeedWavePrameter(2);
                instances.SetSpeedRateWavePrameter(0);
                Assert.Equal(2, instances.GetSpeedWavePrameter().Value);
            }
        }

        [Fact]
        public void ValidatorsTakeOnlyWhatTheEngineAccepts()
        {
            // Validate returns null when the text is accepted: lowercase letters in half or full
            // width are rejected, while full-width capitals with kanji pass.
            Assert.NotNull(new WordValidator("abc").Validate());
            Assert.NotNull(new WordValidator("ａｂｃ").Validate());
            Assert.Null(new WordValidator("ＡＢＣ漢字").Validate());
            // A block may carry one ’ after its first kana, and blocks are joined by ＿.
            Assert.Null(new ReadingValidator("ト’ーキョー＿ト’チジ").Validate());
            // Each is rejected: a mark at the start, two marks in one block, a leading long-vowel
            // mark, a trailing separator, and hiragana.
            foreach (var bad in new[] { "’トーキョー", "ト’ーキョ’ー", "ートキョ", "トー＿", "とうきょう" })
            {
                Assert.NotNull(new ReadingValidator(bad).Validate());
            }
        }
    }
}
