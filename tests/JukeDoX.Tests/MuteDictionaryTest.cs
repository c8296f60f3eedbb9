using System.IO;
using System.Linq;
using Cydevex.JukeDoX.Voices.Mute;
using Cydevex.Voices.Dictionary;
using Xunit;

namespace JukeDoX.Tests
{
    public class MuteDictionaryTest
    {
        [Fact]
        public void SavedWordsLoadSortedAndDirtyTracksChanges()
        {
            var path = Path.GetTempFileName();
            var dic = new MuteDictionary(new MuteDictionaryReader(path), new MuteDictionaryWriter(path));
            dic.Register(new VoiceDictionaryEntry { Word = "ん", Reading = "ン" });
            dic.Register(new VoiceDictionaryEntry { Word = "あ" });
            Assert.True(dic.IsDirty());

            dic.Save();
            Assert.False(dic.IsDirty());

            var loaded = new MuteDictionary(new MuteDictionaryReader(path), new MuteDictionaryWriter(path));
            Assert.Equal(new[] { "あ", "ん" }, loaded.Select(e => e.Word));
            Assert.Equal("", loaded.Get("ん").Reading);

            loaded.UnRegister("あ");
            Assert.True(loaded.IsDirty());
            loaded.Restore();
            Assert.False(loaded.IsDirty());
        }
    }
}
