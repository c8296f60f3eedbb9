/*
 * Drives MSVoiceControl with a Japanese Speech Platform voice that every VoiceSetting selects by
 * name, a dictionary folder under a random temp path and one mute file. Create builds further
 * controls over the same folder and mute file, so a test can see what an earlier control saved.
 * Length and Peak reduce a synthesized buffer to its size and its loudest sample. Those two
 * numbers are what tags, pitch, mute entries and dictionary readings are judged by.
 */
using System;
using System.IO;
using System.Linq;
using Cydevex.JukeDoX.Voices;
using Cydevex.JukeDoX.Voices.Mute;
using Cydevex.Voices;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.MS;
using Cydevex.Voices.SAPI;
using Cydevex.Voices.SAPI.UserDictionary;
using Cydevex.Voices.Tags;
using Xunit;

namespace JukeDoX.Tests
{
    public class MSVoiceControlTest
    {
        /// <summary>
        /// Setting selects this voice, and the voice tag in the rate test names it too.
        /// </summary>
        private const string Ja = "Stand-in Speech Platform Voice (ja-JP)";

        private class InitInfo : IMSVoiceInitInfo
        {
            public string DictFolder { get; set; }
            public string DictPrefix => "sapi_";
            public string DictExtension => ".dic";
            public bool MSSPEnabled => true;
        }

        /// <summary>
        /// Field initializers run for each test instance xUnit creates, so every test starts with
        /// its own dictionary folder and mute file.
        /// </summary>
        private readonly InitInfo init = new InitInfo { DictFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) };
        private readonly string mutePath = Path.GetTempFileName();
        private readonly MSVoiceControl vc;

        public MSVoiceControlTest()
        {
            vc = Create();
        }

        private MSVoiceControl Create()
        {
            var mute = new MuteDictionary(new MuteDictionaryReader(mutePath), new MuteDictionaryWriter(mutePath));
            return new MSVoiceControl(init, Setting(), mute, new VoiceTags(), new TestPlayer());
        }

        private static VoiceSetting Setting() => new VoiceSetting { SAPIName = Ja, SAPISpeed = 0, SAPIVolume = 100 };

        private int Length(string text) => vc.Synth(text).WaveBuffer.Length;

        /// <summary>
        /// Reads the buffer as 16-bit samples and returns the largest magnitude; the cast to int
        /// comes before Math.Abs so a sample of -32768 does not overflow.
        /// </summary>
        private static int Peak(byte[] pcm) => Enumerable.Range(0, pcm.Length / 2).Max(i => Math.Abs((int)BitConverter.ToInt16(pcm, i * 2)));

        [Fact]
        public void VoicesOfTheSpeechPlatformWithTheirLanguagesAndDictionaries()
        {
            // Only the configured voice name maps to a language; an unknown name or null gives
            // null.
            Assert.Equal(SAPIVoiceLanguages.日本語, vc.GetLanguage(Ja));
            Assert.Null(vc.GetLanguage("Microsoft Haruka Desktop"));
            Assert.Null(vc.GetLanguage(null));
            // Two dictionaries exist, and the Japanese one is enumerated first.
            Assert.Equal(2, vc.Dictionaries.Count);
            Assert.Same(vc.Dictionaries[SAPIVoiceLanguages.日本語], vc.Dictionaries.First());
        }

        [Fact]
        public void RateAndVolumeTagsAndMutedWordsChangeTheSound()
        {
            var plain = vc.Synth("あいう").WaveBuffer;
            // A voice tag naming the current voice does not change the length.
            Assert.Equal(plain.Length, Length("＜音声：：" + Ja + "＞あいう"));
            // A rate tag from the second character on shortens the buffer.
            Assert.True(Length("あ＜MS速さ：：10＞いう") < plain.Length);
            var quiet = vc.Synth("＜MS音量：：10＞あいう").WaveBuffer;
            Assert.Equal(plain.Length, quiet.Length);
            // Volume 10 keeps the length, but the peak falls below a fifth of the plain peak.
            Assert.True(Peak(quiet) * 5 < Peak(plain));
            // Pitch passed through a separate setting changes the bytes but not the length.
            var high = Setting();
            high.SAPIPitch = 5;
            var higher = vc.Synth("あいう", high).WaveBuffer;
            Assert.Equal(plain.Length, higher.Length);
            Assert.NotEqual(plain, higher);

            // The mute word is saved through a separate MuteDictionary on the same file, and only
            // a control from Create loads it. Muting one of three characters leaves two thirds of
            // the buffer; a plain length of 3n bytes gives 2n.
            new MuteDictionary(new MuteDictionaryReader(mutePath), new MuteDictionaryWriter(mutePath))
            { new VoiceDictionaryEntry { Word = "い" } }.Save();
            Assert.Equal(plain.Length * 2 / 3, Create().Synth("あいう").WaveBuffer.Length);
        }

        [Fact]
        public void DictionaryWordIsReadAsItsReadingAfterSaveAndReload()
        {
            var twoChars = Length("今日");
            // The two-character word now reads as four kana, doubling its length before anything
            // is saved.
            vc.Dictionaries[SAPIVoiceLanguages.日本語].Register(new VoiceDictionaryEntry { Word = "今日", Reading = "こんにち" });
            Assert.Equal(twoChars * 2, Length("今日"));
            vc.Dictionaries[SAPIVoiceLanguages.日本語].Save();

            // After Save a new control loads the dictionary from the folder, and the word still
            // reads as four kana.
            Assert.Equal(twoChars * 2, Create().Synth("今日").WaveBuffer.Length);
        }

        [Fact]
        public void EditModelOverwritesTheEntryOfTheSameWord()
        {
            var dic = vc.Dictionaries[SAPIVoiceLanguages.日本語];
            dic.Register(new VoiceDictionaryEntry { Word = "今日", Reading = "きょう" });
            var model = new SAPIDictionaryEditModel();
            // The word is already registered with another reading, so the model reports both an
            // overwrite and something to save.
            model.Init(vc, dic, "今日", "こんにち");

            Assert.Equal(SAPIVoiceLanguages.日本語, model.Language);
            Assert.True(model.IsNeedSave());
            Assert.True(model.IsOverwriting());
            model.Overwrite();
            Assert.Equal("こんにち", dic.Single(e => e.Word == "今日").Reading);
            // After Overwrite nothing is left to save, and an empty reading is rejected.
            Assert.False(model.IsNeedSave());
            Assert.NotNull(model.ValidateReading(""));
            // a trial reads the reading with a voice of its language
            Assert.Equal(vc.Synth("こんにち").WaveBuffer, vc.Synth(model.Reading, model.Language).WaveBuffer);
        }
    }
}
