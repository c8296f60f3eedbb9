/*
 * Supplies Japanese display labels for the user-dictionary part-of-speech kinds, and the
 * label/value list a picker binds to. The extension method maps each kind to its label with a
 * switch. The data source builds its items once, in a static array, by calling that method for
 * each kind, so the picker labels always match ToDisplayString. The data source is a read-only
 * collection, so binding code can enumerate the kinds but cannot add or remove any.
 */
using Cydevex.Voices.FineSpeech.Wrapper;
using Cydevex.JukeDoX.ViewModels;
using System.Collections.ObjectModel;

namespace Cydevex.Voices.FineSpeech.WPF {
	static class UserDicWordKindExtension {
		/// <summary>
		/// Japanese label for a part of speech. ATTS_D_POS_FIND_ALL and any value not listed here both
		/// give " / ".
		/// </summary>
		public static string ToDisplayString(this UserDicWordKind kind) {
			// Each case returns a fixed literal, so the label does not depend on culture or on any
			// resource lookup.
			switch (kind) {
				case UserDicWordKind.ATTS_D_POS_FIND_ALL:
					return " / ";
				// This is the kind the edit model falls back to when none is given, and it also
				// heads the picker list.
				case UserDicWordKind.ATTS_D_POS_MEI_SI:
					return "名詞";
				case UserDicWordKind.ATTS_D_POS_SEI:
					return "姓";
				case UserDicWordKind.ATTS_D_POS_MEI:
					return "名";
				case UserDicWordKind.ATTS_D_POS_KOYU_MEISI:
					return "固有名詞";
				case UserDicWordKind.ATTS_D_POS_CHIMEI:
					return "地名";
				case UserDicWordKind.ATTS_D_POS_SAHEN_MEISI:
					return "サ変名詞";
				case UserDicWordKind.ATTS_D_POS_FUKU_SI:
					return "副詞";
				case UserDicWordKind.ATTS_D_POS_RENTAI_SI:
					return "連体詞";
				case UserDicWordKind.ATTS_D_POS_SETUZOKU_SI:
					return "接続詞";
				case UserDicWordKind.ATTS_D_POS_KANDOU_SI:
					return "感動詞";
				case UserDicWordKind.ATTS_D_POS_GODAN_DOUSI:
					return "五段動詞";
				case UserDicWordKind.ATTS_D_POS_ICHIDAN_DOUSI:
					return "一段動詞";
				case UserDicWordKind.ATTS_D_POS_SAHEN_DOUSI:
					return "サ変動詞";
				case UserDicWordKind.ATTS_D_POS_KEIYOU_SI:
					return "形容詞";
				case UserDicWordKind.ATTS_D_POS_KEIYOU_DOUSI:
					return "形容動詞";
				case UserDicWordKind.ATTS_D_POS_KIGOU:
					return "記号";
				default:
					return " / ";
			}
		}
	}

	/// <summary>
	/// The fixed list offered in the part-of-speech picker. FIND_ALL is left out so it can't be
	/// chosen, and the array order is the display order.
	/// </summary>
	public class UserDicWordKindDataSource : ReadOnlyCollection<BindingItem<UserDicWordKind>> {
		/// <summary>
		/// Filled once, when the type is first used. Each label comes from ToDisplayString at that
		/// moment, so changing a label in the switch also changes the picker.
		/// </summary>
		private static readonly BindingItem<UserDicWordKind>[] kinds = new BindingItem<UserDicWordKind>[] {
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_MEI_SI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_MEI_SI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_SEI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_SEI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_MEI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_MEI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_KOYU_MEISI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_KOYU_MEISI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_CHIMEI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_CHIMEI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_SAHEN_MEISI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_SAHEN_MEISI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_FUKU_SI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_FUKU_SI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_RENTAI_SI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_RENTAI_SI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_SETUZOKU_SI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_SETUZOKU_SI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_KANDOU_SI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_KANDOU_SI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_GODAN_DOUSI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_GODAN_DOUSI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_ICHIDAN_DOUSI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_ICHIDAN_DOUSI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_SAHEN_DOUSI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_SAHEN_DOUSI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_KEIYOU_SI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_KEIYOU_SI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_KEIYOU_DOUSI.ToDisplayString(), UserDicWordKind.ATTS_D_POS_KEIYOU_DOUSI),
			new BindingItem<UserDicWordKind>(UserDicWordKind.ATTS_D_POS_KIGOU.ToDisplayString(), UserDicWordKind.ATTS_D_POS_KIGOU),
		};

		/// <summary>
		/// Every instance wraps this same static array; ReadOnlyCollection offers callers no way to
		/// change it.
		/// </summary>
		public UserDicWordKindDataSource() : base(kinds) { }
	}
}
