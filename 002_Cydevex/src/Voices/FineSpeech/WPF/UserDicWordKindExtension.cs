using Cydevex.Voices.FineSpeech.Wrapper;
using Cydevex.JukeDoX.ViewModels;
using System.Collections.ObjectModel;

namespace Cydevex.Voices.FineSpeech.WPF {
	static class UserDicWordKindExtension {
		/// <summary>
		/// Japanese label for a part of speech. KIND_Unknown and any value not listed here both
		/// give " / ".
		/// </summary>
		public static string ToDisplayString(this UserDicWordKind kind) {
			switch (kind) {
				case UserDicWordKind.KIND_Unknown:
					return " / ";
				case UserDicWordKind.KIND_Noun:
					return "名詞";
				case UserDicWordKind.KIND_FamilyName:
					return "姓";
				case UserDicWordKind.KIND_FirstName:
					return "名";
				case UserDicWordKind.KIND_ProperNoun:
					return "固有名詞";
				case UserDicWordKind.KIND_PlaceName:
					return "地名";
				case UserDicWordKind.KIND_IrregularVerbNoun:
					return "サ変名詞";
				case UserDicWordKind.KIND_Adverb:
					return "副詞";
				case UserDicWordKind.KIND_Pre:
					return "連体詞";
				case UserDicWordKind.KIND_Conjunction:
					return "接続詞";
				case UserDicWordKind.KIND_Interjection:
					return "感動詞";
				case UserDicWordKind.KIND_VerbFiveTwoRow:
					return "五段動詞";
				case UserDicWordKind.KIND_VerbOneTwoRow:
					return "一段動詞";
				case UserDicWordKind.KIND_VerbIrregularly:
					return "サ変動詞";
				case UserDicWordKind.KIND_AdjectiveIII:
					return "形容詞";
				case UserDicWordKind.KIND_AdjectiveIV:
					return "形容動詞";
				case UserDicWordKind.KIND_Mark:
					return "記号";
				default:
					return " / ";
			}
		}
	}

	/// <summary>
	/// The fixed list offered in the part-of-speech picker. KIND_Unknown is left out so it can't be
	/// chosen, and the array order is the display order.
	/// </summary>
	public class UserDicWordKindDataSource : ReadOnlyCollection<BindingItem<UserDicWordKind>> {
		/// <summary>
		/// One static array shared by every instance. Labels come from ToDisplayString, so a
		/// renamed label changes here too.
		/// </summary>
		private static readonly BindingItem<UserDicWordKind>[] kinds = new BindingItem<UserDicWordKind>[] {
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_Noun.ToDisplayString(), UserDicWordKind.KIND_Noun),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_FamilyName.ToDisplayString(), UserDicWordKind.KIND_FamilyName),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_FirstName.ToDisplayString(), UserDicWordKind.KIND_FirstName),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_ProperNoun.ToDisplayString(), UserDicWordKind.KIND_ProperNoun),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_PlaceName.ToDisplayString(), UserDicWordKind.KIND_PlaceName),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_IrregularVerbNoun.ToDisplayString(), UserDicWordKind.KIND_IrregularVerbNoun),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_Adverb.ToDisplayString(), UserDicWordKind.KIND_Adverb),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_Pre.ToDisplayString(), UserDicWordKind.KIND_Pre),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_Conjunction.ToDisplayString(), UserDicWordKind.KIND_Conjunction),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_Interjection.ToDisplayString(), UserDicWordKind.KIND_Interjection),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_VerbFiveTwoRow.ToDisplayString(), UserDicWordKind.KIND_VerbFiveTwoRow),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_VerbOneTwoRow.ToDisplayString(), UserDicWordKind.KIND_VerbOneTwoRow),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_VerbIrregularly.ToDisplayString(), UserDicWordKind.KIND_VerbIrregularly),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_AdjectiveIII.ToDisplayString(), UserDicWordKind.KIND_AdjectiveIII),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_AdjectiveIV.ToDisplayString(), UserDicWordKind.KIND_AdjectiveIV),
			new BindingItem<UserDicWordKind>(UserDicWordKind.KIND_Mark.ToDisplayString(), UserDicWordKind.KIND_Mark),
		};

		/// <summary>
		/// ReadOnlyCollection wraps the shared array without copying it, so every data source shows
		/// the same items.
		/// </summary>
		public UserDicWordKindDataSource() : base(kinds) { }
	}
}
