using System.Linq;
using Cydevex.Voices.Phonetic;
using Xunit;

namespace JukeDoX.Tests
{
    public class PhoneticNotationTest
    {
        [Fact]
        public void VoicedPlanesKeepEachConsonantOnTheSameRow()
        {
            var planes = new[] { JapanesePhoneticNotation.PlaneA2, JapanesePhoneticNotation.PlaneB2, JapanesePhoneticNotation.PlaneC2 };
            for (var row = 0; row < planes.Max(p => p.Length); row++)
            {
                // The synthesiser notation of an entry starts with its consonant.
                var consonants = planes.Where(p => row < p.Length).SelectMany(p => p[row]).Where(n => n != null).Select(n => n.LandHplus[0]);
                Assert.True(consonants.Distinct().Count() <= 1, "row " + row);
            }
        }
    }
}
