using System.Linq;
using Cydevex.Voices.Phonetic;
using Xunit;

namespace JukeDoX.Tests
{
    public class PhoneticNotationTest
    {
        [Fact]
        public void TablesAreFilledInOrder()
        {
            Assert.Equal("ウ:u-", JapanesePhoneticNotation.PlaneA1[0][2].ToString());
            Assert.Equal("ｶﾞ", JapanesePhoneticNotation.PlaneA2[1][0].Hitachi);
            var groups = new[] { EngrishPhoneticNotation.Vowels, EngrishPhoneticNotation.Diphthongs, EngrishPhoneticNotation.Consonants,
                EngrishPhoneticNotation.Suprasegmentals, EngrishPhoneticNotation.NuanceAdditional };
            Assert.All(groups.SelectMany(g => g), n => Assert.NotNull(n?.LandHplus));
            Assert.Equal("E0", EngrishPhoneticNotation.Vowels.Single(v => v.IPA == "ɜ").LandHplus);
        }
    }
}
