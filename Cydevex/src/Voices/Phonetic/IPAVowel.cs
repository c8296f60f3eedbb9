/*
 * Describes each vowel by three articulation tags (VowelFB, VowelCO, VowelRounded), together with
 * its symbol as a single char and its LandHplus spelling. The eleven instances are private static
 * fields set through object initializers. Their LandHplus strings match those of the same vowels
 * in EngrishPhoneticNotation, so a change to one table's spelling leaves the two out of step.
 */
namespace Cydevex.Voices.Phonetic
{
	public class IPAVowel
	{
		public VowelFB VowelFB { get; private set; }
		public VowelCO VowelCO { get; private set; }
		public VowelRounded VowelRounded { get; private set; }

		/// <summary>
		/// As a char, UNICODE holds one UTF-16 code unit, so a symbol written with a combining
		/// mark, such as a tie-barred diphthong, cannot be stored here.
		/// </summary>
		public char UNICODE { get; private set; }
		public string LandHplus { get; private set; }
		public string X_SAMPA { get; private set; }
		public string Description { get; private set; }

		// http://www.langsci.ucl.ac.uk/ipa/ipachart.html

		#region 上部母音

		private static IPAVowel i = new IPAVowel() { VowelFB = VowelFB.Front, VowelCO = VowelCO.Close, VowelRounded = VowelRounded.NoRounded, UNICODE = 'i', LandHplus = "i" };
		private static IPAVowel ɪ = new IPAVowel() { VowelFB = VowelFB.NearFront, VowelCO = VowelCO.NearClose, VowelRounded = VowelRounded.NoRounded, UNICODE = 'ɪ', LandHplus = "I" };
		private static IPAVowel ɛ = new IPAVowel() { VowelFB = VowelFB.Front, VowelCO = VowelCO.OpenMid, VowelRounded = VowelRounded.NoRounded, UNICODE = 'ɛ', LandHplus = "E" };
		private static IPAVowel æ = new IPAVowel() { VowelFB = VowelFB.Front, VowelCO = VowelCO.NearOpen, VowelRounded = VowelRounded.NoRounded, UNICODE = 'æ', LandHplus = "@" };
		private static IPAVowel ɑ = new IPAVowel() { VowelFB = VowelFB.Back, VowelCO = VowelCO.Open, VowelRounded = VowelRounded.NoRounded, UNICODE = 'ɑ', LandHplus = "A" };
		private static IPAVowel ʌ = new IPAVowel() { VowelFB = VowelFB.Back, VowelCO = VowelCO.OpenMid, VowelRounded = VowelRounded.NoRounded, UNICODE = 'ʌ', LandHplus = "^" };
		/// <summary>
		/// ɔ and ʌ share VowelFB Back and VowelCO OpenMid, so VowelRounded is the only tag that
		/// separates them.
		/// </summary>
		private static IPAVowel ɔ = new IPAVowel() { VowelFB = VowelFB.Back, VowelCO = VowelCO.OpenMid, VowelRounded = VowelRounded.Rounded, UNICODE = 'ɔ', LandHplus = "O" };
		private static IPAVowel ʊ = new IPAVowel() { VowelFB = VowelFB.NearBack, VowelCO = VowelCO.NearClose, VowelRounded = VowelRounded.Rounded, UNICODE = 'ʊ', LandHplus = "U" };
		private static IPAVowel u = new IPAVowel() { VowelFB = VowelFB.Back, VowelCO = VowelCO.Close, VowelRounded = VowelRounded.Rounded, UNICODE = 'u', LandHplus = "u" };

		#endregion
		#region 下部母音

		/// <summary>
		/// The two vowels in this region are the only instances tagged Central; ɜ differs from ɛ
		/// only in VowelFB.
		/// </summary>
		private static IPAVowel ə = new IPAVowel() { VowelFB = VowelFB.Central, VowelCO = VowelCO.Mid, VowelRounded = VowelRounded.NoRounded, UNICODE = 'ə', LandHplus = "$" };
		private static IPAVowel ɜ = new IPAVowel() { VowelFB = VowelFB.Central, VowelCO = VowelCO.OpenMid, VowelRounded = VowelRounded.NoRounded, UNICODE = 'ɜ', LandHplus = "E0" };

		#endregion
	}
}
