/*
 * Defines a fixed table of phonetic symbols, where each entry pairs an IPA string with its
 * LandHplus spelling, a group tag and an example word or description. Each entry is a static field
 * built with an object initializer, the only place the private setters can be reached. The fields
 * of each group are then gathered into a public array (Vowels, Diphthongs, Consonants,
 * Suprasegmentals, NuanceAdditional) for callers to enumerate. Nothing here converts between
 * notations or looks entries up; callers only read the entries.
 */
using System;

namespace Cydevex.Voices.Phonetic
{
	public class EngrishPhoneticNotation
	{
		/// <summary>
		/// An instance created outside the class keeps all four properties null, because the
		/// setters are private, so usable entries come only from the static fields below.
		/// </summary>
		public EngrishPhoneticNotation() { }

		/// <summary>
		/// Each entry's tag names the array it is listed in, which tells apart entries whose
		/// LandHplus strings collide across groups.
		/// </summary>
		public Type Type { get; private set; }
		/// <summary>
		/// May hold more than one char: diphthongs and affricates carry the combining tie bar
		/// U+0361, so "a͡ɪ" is three chars long.
		/// </summary>
		public string IPA { get; private set; }
		/// <summary>
		/// Not unique across the table: "." is both SyllableBreak and _EndOfDeclarative, and "'" is
		/// both PrimaryStress and _Comma, so a reverse lookup by this string alone can land on
		/// either entry; Type separates them.
		/// </summary>
		public string LandHplus { get; private set; }
		/// <summary>
		/// For sounds this is an English example word; for Suprasegmentals and NuanceAdditional it
		/// holds a Japanese description instead.
		/// </summary>
		public string Exsample { get; private set; }

		#region Vowels(母音)

		/// <summary>
		/// Static fields initialize in textual order, so every group's fields must stay above the
		/// array that lists them; if an array were moved above its fields, it would capture null
		/// references.
		/// </summary>
		internal static readonly EngrishPhoneticNotation _i = new EngrishPhoneticNotation() { IPA = "i", LandHplus = "i", Type = Type.Vowels, Exsample = "feel" };
		internal static readonly EngrishPhoneticNotation _ɪ = new EngrishPhoneticNotation() { IPA = "ɪ", LandHplus = "I", Type = Type.Vowels, Exsample = "fill" };
		internal static readonly EngrishPhoneticNotation _ɛ = new EngrishPhoneticNotation() { IPA = "ɛ", LandHplus = "E", Type = Type.Vowels, Exsample = "fell" };
		internal static readonly EngrishPhoneticNotation _æ = new EngrishPhoneticNotation() { IPA = "æ", LandHplus = "@", Type = Type.Vowels, Exsample = "cat" };
		internal static readonly EngrishPhoneticNotation _ɑ = new EngrishPhoneticNotation() { IPA = "ɑ", LandHplus = "A", Type = Type.Vowels, Exsample = "got" };
		internal static readonly EngrishPhoneticNotation _ʌ = new EngrishPhoneticNotation() { IPA = "ʌ", LandHplus = "^", Type = Type.Vowels, Exsample = "cut" };
		internal static readonly EngrishPhoneticNotation _ɔ = new EngrishPhoneticNotation() { IPA = "ɔ", LandHplus = "O", Type = Type.Vowels, Exsample = "fall" };
		internal static readonly EngrishPhoneticNotation _ʊ = new EngrishPhoneticNotation() { IPA = "ʊ", LandHplus = "U", Type = Type.Vowels, Exsample = "full" };
		internal static readonly EngrishPhoneticNotation _u = new EngrishPhoneticNotation() { IPA = "u", LandHplus = "u", Type = Type.Vowels, Exsample = "fool" };
		internal static readonly EngrishPhoneticNotation _ə = new EngrishPhoneticNotation() { IPA = "ə", LandHplus = "$", Type = Type.Vowels, Exsample = "allow" };
		/// <summary>
		/// "E0" begins with "E" (_ɛ), so text split by matching these strings must try the longer
		/// string first, or "E0" is read as _ɛ followed by a stray "0".
		/// </summary>
		internal static readonly EngrishPhoneticNotation _ɜ = new EngrishPhoneticNotation() { IPA = "ɜ", LandHplus = "E0", Type = Type.Vowels, Exsample = "curt" };

		/// <summary>
		/// Eleven single vowels, listed in the order their fields are declared.
		/// </summary>
		public static readonly EngrishPhoneticNotation[] Vowels = new EngrishPhoneticNotation[] {
			_i,_ɪ,_ɛ,_æ,_ɑ,_ʌ,_ɔ,_ʊ,_u,_ə,_ɜ
		};

		#endregion
		#region Diphthongs(二重母音・三重母音)

		/// <summary>
		/// Diphthongs join two vowel symbols with a tie bar in IPA and with '&amp;' in LandHplus;
		/// for example, a͡ɪ becomes "a&amp;I", and e͡ɪ becomes "e&amp;I".
		/// </summary>
		internal static readonly EngrishPhoneticNotation _e͡ɪ = new EngrishPhoneticNotation() { IPA = "e͡ɪ", LandHplus = "e&I", Type = Type.Diphthongs, Exsample = "fail" };
		internal static readonly EngrishPhoneticNotation _ɔ͡ɪ = new EngrishPhoneticNotation() { IPA = "ɔ͡ɪ", LandHplus = "O&I", Type = Type.Diphthongs, Exsample = "foil" };
		internal static readonly EngrishPhoneticNotation _a͡ɪ = new EngrishPhoneticNotation() { IPA = "a͡ɪ", LandHplus = "a&I", Type = Type.Diphthongs, Exsample = "file" };
		internal static readonly EngrishPhoneticNotation _a͡ʊ = new EngrishPhoneticNotation() { IPA = "a͡ʊ", LandHplus = "a&U", Type = Type.Diphthongs, Exsample = "foul" };
		internal static readonly EngrishPhoneticNotation _o͡ʊ = new EngrishPhoneticNotation() { IPA = "o͡ʊ", LandHplus = "o&U", Type = Type.Diphthongs, Exsample = "goal" };

		/// <summary>
		/// Five diphthongs; none of their LandHplus strings appears in another group.
		/// </summary>
		public static readonly EngrishPhoneticNotation[] Diphthongs = new EngrishPhoneticNotation[] {
			_e͡ɪ,_ɔ͡ɪ,_a͡ɪ,_a͡ʊ,_o͡ʊ
		};

		#endregion
		#region Consonants(子音)

		internal static readonly EngrishPhoneticNotation _j = new EngrishPhoneticNotation() { IPA = "j", LandHplus = "j", Type = Type.Consonants, Exsample = "yes" };
		internal static readonly EngrishPhoneticNotation _w = new EngrishPhoneticNotation() { IPA = "w", LandHplus = "w", Type = Type.Consonants, Exsample = "why" };
		internal static readonly EngrishPhoneticNotation _ɻ = new EngrishPhoneticNotation() { IPA = "ɻ", LandHplus = "R+", Type = Type.Consonants, Exsample = "rip" };
		internal static readonly EngrishPhoneticNotation _ɾ = new EngrishPhoneticNotation() { IPA = "ɾ", LandHplus = "r6", Type = Type.Consonants, Exsample = "bottom" };
		internal static readonly EngrishPhoneticNotation _l = new EngrishPhoneticNotation() { IPA = "l", LandHplus = "l", Type = Type.Consonants, Exsample = "lip" };
		internal static readonly EngrishPhoneticNotation _p = new EngrishPhoneticNotation() { IPA = "p", LandHplus = "p", Type = Type.Consonants, Exsample = "pit" };
		internal static readonly EngrishPhoneticNotation _t = new EngrishPhoneticNotation() { IPA = "t", LandHplus = "t", Type = Type.Consonants, Exsample = "top" };
		internal static readonly EngrishPhoneticNotation _k = new EngrishPhoneticNotation() { IPA = "k", LandHplus = "k", Type = Type.Consonants, Exsample = "cat" };
		internal static readonly EngrishPhoneticNotation _b = new EngrishPhoneticNotation() { IPA = "b", LandHplus = "b", Type = Type.Consonants, Exsample = "bit" };
		internal static readonly EngrishPhoneticNotation _d = new EngrishPhoneticNotation() { IPA = "d", LandHplus = "d", Type = Type.Consonants, Exsample = "dig" };
		/// <summary>
		/// The identifier and IPA value use the IPA letter ɡ, which is a different character from
		/// the ASCII "g" used in LandHplus, so a plain comparison between the two fails.
		/// </summary>
		internal static readonly EngrishPhoneticNotation _ɡ = new EngrishPhoneticNotation() { IPA = "ɡ", LandHplus = "g", Type = Type.Consonants, Exsample = "got" };
		internal static readonly EngrishPhoneticNotation _ʔ = new EngrishPhoneticNotation() { IPA = "ʔ", LandHplus = "?", Type = Type.Consonants, Exsample = "eat" };
		internal static readonly EngrishPhoneticNotation _f = new EngrishPhoneticNotation() { IPA = "f", LandHplus = "f", Type = Type.Consonants, Exsample = "fat" };
		internal static readonly EngrishPhoneticNotation _θ = new EngrishPhoneticNotation() { IPA = "θ", LandHplus = "T", Type = Type.Consonants, Exsample = "thin" };
		internal static readonly EngrishPhoneticNotation _s = new EngrishPhoneticNotation() { IPA = "s", LandHplus = "s", Type = Type.Consonants, Exsample = "seal" };
		internal static readonly EngrishPhoneticNotation _ʃ = new EngrishPhoneticNotation() { IPA = "ʃ", LandHplus = "S", Type = Type.Consonants, Exsample = "ship" };
		internal static readonly EngrishPhoneticNotation _v = new EngrishPhoneticNotation() { IPA = "v", LandHplus = "v", Type = Type.Consonants, Exsample = "vat" };
		internal static readonly EngrishPhoneticNotation _ð = new EngrishPhoneticNotation() { IPA = "ð", LandHplus = "D", Type = Type.Consonants, Exsample = "then" };
		internal static readonly EngrishPhoneticNotation _z = new EngrishPhoneticNotation() { IPA = "z", LandHplus = "z", Type = Type.Consonants, Exsample = "zeal" };
		internal static readonly EngrishPhoneticNotation _ʒ = new EngrishPhoneticNotation() { IPA = "ʒ", LandHplus = "Z", Type = Type.Consonants, Exsample = "leisure" };
		internal static readonly EngrishPhoneticNotation _h = new EngrishPhoneticNotation() { IPA = "h", LandHplus = "h", Type = Type.Consonants, Exsample = "hat" };
		/// <summary>
		/// These affricates use the same tie-bar and '&amp;' joining as the diphthongs but are
		/// tagged Consonants; their LandHplus strings start with "t" and "d", which are entries of
		/// their own.
		/// </summary>
		internal static readonly EngrishPhoneticNotation _t͡ʃ = new EngrishPhoneticNotation() { IPA = "t͡ʃ", LandHplus = "t&S", Type = Type.Consonants, Exsample = "catch" };
		internal static readonly EngrishPhoneticNotation _d͡ʒ = new EngrishPhoneticNotation() { IPA = "d͡ʒ", LandHplus = "d&Z", Type = Type.Consonants, Exsample = "journey" };
		internal static readonly EngrishPhoneticNotation _m = new EngrishPhoneticNotation() { IPA = "m", LandHplus = "m", Type = Type.Consonants, Exsample = "man" };
		internal static readonly EngrishPhoneticNotation _n = new EngrishPhoneticNotation() { IPA = "n", LandHplus = "n", Type = Type.Consonants, Exsample = "nut" };
		/// <summary>
		/// "nK" begins with "n" (_n), another case where the longer LandHplus string must be
		/// matched first.
		/// </summary>
		internal static readonly EngrishPhoneticNotation _ŋ = new EngrishPhoneticNotation() { IPA = "ŋ", LandHplus = "nK", Type = Type.Consonants, Exsample = "ring" };

		/// <summary>
		/// Twenty-six consonants, including the two affricates.
		/// </summary>
		public static readonly EngrishPhoneticNotation[] Consonants = new EngrishPhoneticNotation[] {
			_j,_w,_ɻ,_ɾ,_l,_p,_t,_k,_b,_d,_ɡ,_ʔ,_f,_θ,_s,_ʃ,_v,_ð,_z,_ʒ,_h,_t͡ʃ,_d͡ʒ,_m,_n,_ŋ
		};

		#endregion
		#region Suprasegmentals(超音調素)

		internal static readonly EngrishPhoneticNotation SyllableBreak = new EngrishPhoneticNotation() { IPA = ".", LandHplus = ".", Type = Type.Suprasegmentals, Exsample = "音節境界" };
		internal static readonly EngrishPhoneticNotation PrimaryStress = new EngrishPhoneticNotation() { IPA = "ˈ", LandHplus = "'", Type = Type.Suprasegmentals, Exsample = "第一強勢(アクセント)" };
		/// <summary>
		/// "'2" begins with "'", which is PrimaryStress here and _Comma in NuanceAdditional.
		/// </summary>
		internal static readonly EngrishPhoneticNotation SecondaryStress = new EngrishPhoneticNotation() { IPA = "ˌ", LandHplus = "'2", Type = Type.Suprasegmentals, Exsample = "第二強勢" };

		/// <summary>
		/// Three entries; their Exsample values are descriptions rather than example words.
		/// </summary>
		public static readonly EngrishPhoneticNotation[] Suprasegmentals = new EngrishPhoneticNotation[] {
			SyllableBreak,PrimaryStress,SecondaryStress
		};

		#endregion
		#region NuanceAdditional(ニュアンス付加記号・その他)

		/// <summary>
		/// Every entry in this group has an empty IPA value, so only LandHplus together with Type
		/// identifies it.
		/// </summary>
		internal static readonly EngrishPhoneticNotation _SentenceAccent = new EngrishPhoneticNotation() { IPA = "", LandHplus = "\"", Type = Type.NuanceAdditional, Exsample = "センテンス アクセント" };
		internal static readonly EngrishPhoneticNotation _Silence = new EngrishPhoneticNotation() { IPA = "", LandHplus = "#", Type = Type.NuanceAdditional, Exsample = "ポーズ" };
		internal static readonly EngrishPhoneticNotation _WordDelimitor = new EngrishPhoneticNotation() { IPA = "", LandHplus = "_", Type = Type.NuanceAdditional, Exsample = "単語区切り" };
		internal static readonly EngrishPhoneticNotation _EndOfDeclarative = new EngrishPhoneticNotation() { IPA = "", LandHplus = ".", Type = Type.NuanceAdditional, Exsample = "文末" };
		internal static readonly EngrishPhoneticNotation _Comma = new EngrishPhoneticNotation() { IPA = "", LandHplus = "'", Type = Type.NuanceAdditional, Exsample = "コンマ" };
		internal static readonly EngrishPhoneticNotation _EndOfExclamation = new EngrishPhoneticNotation() { IPA = "", LandHplus = "!", Type = Type.NuanceAdditional, Exsample = "文末(感嘆)" };
		internal static readonly EngrishPhoneticNotation _EndOfQuestion = new EngrishPhoneticNotation() { IPA = "", LandHplus = "?", Type = Type.NuanceAdditional, Exsample = "文末(疑問)" };
		internal static readonly EngrishPhoneticNotation _Semicolon = new EngrishPhoneticNotation() { IPA = "", LandHplus = ";", Type = Type.NuanceAdditional, Exsample = "セミコロン" };
		internal static readonly EngrishPhoneticNotation _Colon = new EngrishPhoneticNotation() { IPA = "", LandHplus = ":", Type = Type.NuanceAdditional, Exsample = "コロン" };

		/// <summary>
		/// Nine entries; four of their LandHplus strings (".", "'", "?", and "!") are single
		/// punctuation marks, two of which also appear in Suprasegmentals or Consonants.
		/// </summary>
		public static readonly EngrishPhoneticNotation[] NuanceAdditional = new EngrishPhoneticNotation[] {
			_SentenceAccent,_Silence,_WordDelimitor,_EndOfDeclarative,_Comma,_EndOfExclamation,_EndOfQuestion,_Semicolon,_Colon
		};

		#endregion
	}
}
