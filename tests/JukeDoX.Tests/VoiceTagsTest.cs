/*
 * Checks the voice tag set. Each tag's pattern matches only its own tag written in the full-width
 * ＜name：：value＞ form, and its value pattern extracts the value through the named group.
 * TagSplitter must turn rate and volume tags into pieces of their own.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.Voices.SAPI.Tags;
using Cydevex.Voices.Tags;
using Xunit;

namespace JukeDoX.Tests
{
    public class VoiceTagsTest
    {
        [Fact]
        public void EveryTagRecognisesItsOwnTextOnly()
        {
            var tags = new VoiceTags();
            // InitJapanese fills the values of SVChange so that it is tested along with the other
            // tags. Tags that have no values are skipped.
            tags.SVChange.InitJapanese("JPN");
            foreach (var tag in tags.Where(t => t.Values.Any()))
            {
                var text = "前＜" + tag.TagName + "：：" + tag.Values.First().Value + "＞後";
                // Assert.Single fails if any other tag's pattern also matches, which catches tags
                // whose names overlap.
                Assert.Single(tags, t => Regex.IsMatch(text, t.TagRegex));
                Assert.Equal(tag.Values.First().Value, Regex.Match(text, tag.ValueRegex).Groups[VoiceTags.ValueGroupName].Value);
            }
        }

        [Fact]
        public void TagSplitterPutsRateAndVolumeBeforeTheirText()
        {
            var tags = new VoiceTags();
            var pieces = new TagSplitter(tags.SVS, tags.SVV).Split("あ＜MS速さ：：-3＞い＜MS音量：：40＞う").ToArray();

            // Each tag becomes its own piece with null Text, placed before the text it affects. A
            // volume piece leaves Rate null, as the last assertion checks.
            Assert.Equal(new[] { "あ", null, "い", null, "う" }, pieces.Select(p => p.Text));
            Assert.Equal(-3, pieces[1].Rate);
            Assert.Equal(40, pieces[3].Volume);
            Assert.Null(pieces[3].Rate);
        }
    }
}
