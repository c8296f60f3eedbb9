using System.Collections.Generic;
using System.Linq;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Voices;
using Xunit;

namespace JukeDoX.Tests
{
    public class PlaybackTest
    {
        // A paragraph walked as playback does from the caret's piece: to its end, then back to its start, meets
        // each character once and comes back to the piece read first (the long text breaks at its spaces).
        [Theory]
        [InlineData("あいう。えお。かき。", 1, 5)]
        [InlineData("abcdefghi ", 30, 0)]
        public void SteppingBackFromTheEndMeetsEachCharacterOnce(string part, int times, int index)
        {
            var text = string.Concat(Enumerable.Repeat(part, times));
            var voice = new VoiceControl(new VoiceControlInitInfo(new AppFolders()), new VoiceSetting());
            var walker = new TextWalker(text, index, voice.Splitter);
            var first = walker.Current;

            walker.MoveEnd();
            var back = new List<StringWithPosition> { walker.Current };
            while (walker.MovePrev())
                back.Insert(0, walker.Current);

            Assert.Equal(text, string.Concat(back.Select(p => p.Text)));
            Assert.Contains(first, back);
        }
    }
}
