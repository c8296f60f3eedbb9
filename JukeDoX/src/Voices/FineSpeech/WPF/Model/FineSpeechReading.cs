/*
 * Turns a katakana reading string into a list of per-character elements that carry accent marks,
 * and keeps pitch positions consistent as accents change. ReadingFactory normalizes the input,
 * splits it into characters and separators, and inserts empty elements between neighbouring
 * characters. FineSpeechReading holds these elements and listens to each one's HasAccent. After
 * any change it recomputes accents and high positions for every block between separators, then
 * raises TextChanged. Its text is the concatenation of the element texts, which reproduces the
 * normalized reading.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;

namespace Cydevex.Voices.FineSpeech.WPF.Model {
	static class ReadingFactory {
		/// <summary>
		/// One match per katakana character or ー, with an optional ’ right after it, or one lone ＿.
		/// A ’ therefore belongs to the character before it, and a ’ with no such character is not
		/// matched.
		/// </summary>
		private static readonly string ptn = @"(?:[\u30A1-\u30FAー]’?)|＿";
		/// <summary>
		/// Characters kept by FixReading; anything else is dropped before matching.
		/// </summary>
		private static readonly string charset = @"[\u30A1-\u30FA’＿ー]";
		private static readonly string sepelaterChar = "＿";

		public static FineSpeechReading CreateReading(string str) {
			var elms = (from m in Regex.Matches(FixReading(str), ptn).OfType<Match>()
						select m.Value).ToArray();
			return new FineSpeechReading(GetElements(elms).ToArray());
		}

		/// <summary>
		/// Converts to katakana, then to full width, and keeps only characters in charset.
		/// </summary>
		private static string FixReading(string value) {
			return new string(
				(from c in Strings.StrConv(Strings.StrConv(value, VbStrConv.Katakana), VbStrConv.Wide)
				 where Regex.IsMatch(
					 c.ToString(), charset)
				 select c).ToArray()
			);
		}

		/// <summary>
		/// Puts an empty element between two neighbours unless either one is the separator. For
		/// example, matches [カ, タ’, ＿, ナ] give カ, empty, タ’, ＿, ナ.
		/// </summary>
		private static IEnumerable<FineSpeechReadingElement> GetElements(string[] strs) {
			int lastIndex = strs.Length - 1;
			for (int i = 0; i < strs.Length; i++) {
				var now = strs[i];
				yield return CreateElement(now);

				if (i != lastIndex) {
					var next = strs[i + 1];
					if (now != sepelaterChar && next != sepelaterChar) {
						yield return CreateEmptyElement();
					}
				}
			}
		}

		/// <summary>
		/// A two-character match is a character plus ’ and becomes an accented element. A
		/// one-character match is either the separator or a plain character.
		/// </summary>
		private static FineSpeechReadingElement CreateElement(string str) {
			if (str.Length == 2) {
				return CreateCharElement(str);
			}

			if (str.Length == 1) {
				if (str == sepelaterChar) {
					return CreateSepalaterElement(str);
				}
				return CreateCharElement(str);
			}

			throw new ArgumentException();
		}

		private static FineSpeechReadingElement CreateCharElement(string str) {
			if (str.Length > 2) {
				throw new ArgumentException();
			}

			if (str.Length < 0) {
				throw new ArgumentException();
			}

			if (str.Length == 2) {
				return new FineSpeechReadingElement(str, true);
			} else {
				return new FineSpeechReadingElement(str);
			}
		}

		private static FineSpeechReadingElement CreateSepalaterElement(string str) {
			if (str.Length != 1) {
				throw new ArgumentException();
			}

			if (str != sepelaterChar) {
				throw new ArgumentException();
			}

			return new FineSpeechReadingElement(true);
		}

		/// <summary>
		/// Renders as nothing and cannot take an accent.
		/// </summary>
		private static FineSpeechReadingElement CreateEmptyElement() {
			return new FineSpeechReadingElement(false, true);
		}
	}

	public class FineSpeechReading : ObservableCollection<FineSpeechReadingElement> {
		public event EventHandler TextChanged;

		/// <summary>
		/// The base constructor copies the elements without going through InsertItem. So
		/// subscriptions are added here, and FixAll normalizes any accents given at construction.
		/// </summary>
		public FineSpeechReading(IEnumerable<FineSpeechReadingElement> elements) : base(elements) {
			foreach (var item in this) {
				item.PropertyChanged += Item_PropertyChanged;
			}
			FixAll();
		}

		/// <summary>
		/// Acts only on HasAccent changes of elements still in the list. Setting an accent clears
		/// the others in its block, and each one that changes re-enters this handler, which repeats
		/// FixPosition and TextChanged. Clearing an accent leaves the block with none.
		/// </summary>
		private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName != "HasAccent") {
				return;
			}

			var element = sender as FineSpeechReadingElement;
			if (!Contains(element)) {
				return;
			}

			var block = GetAccentBlock(element);
			if (block == null) {
				return;
			}

			if (element.HasAccent) {
				FixAccent(element, block);
			}

			FixPosition(block);

			TextChanged?.Invoke(this, EventArgs.Empty);
		}

		private IList<FineSpeechReadingElement> GetAccentBlock(FineSpeechReadingElement e) {
			return (from l in Split(this)
					where l.Contains(e)
					select l).FirstOrDefault();
		}

		/// <summary>
		/// Yields the runs of non-separator elements. Separators at the start, at the end or in a
		/// row are skipped, so no block is empty, and an empty list yields nothing. For example,
		/// [ア, ＿, ＿, イ, ウ] gives [ア] and [イ, ウ]. Empty elements stay inside their block.
		/// </summary>
		private static IEnumerable<IList<FineSpeechReadingElement>> Split(IList<FineSpeechReadingElement> elements) {
			if (elements.Count == 0) {
				yield break;
			}

			var es = elements.AsEnumerable();
			do {
				var ret = es.TakeWhile(_ => !_.IsSepalator).ToArray();
				if (ret.Any()) {
					yield return ret;
				}
				es = es.Skip(ret.Length);
				es = es.SkipWhile(_ => _.IsSepalator);
			} while (es.Any());
		}

		/// <summary>
		/// Clears HasAccent on every settable element of the block except the given one; a null
		/// element clears them all.
		/// </summary>
		private void FixAccent(FineSpeechReadingElement element, IList<FineSpeechReadingElement> block) {
			foreach (var e in block.Where(_ => _.IsAccnentSettable)) {
				if (e != element) {
					e.HasAccent = false;
				}
			}
		}

		/// <summary>
		/// Only settable elements count, so empty elements are skipped. Let pos be the index of the
		/// first accented one. With no accent, the first is low and the rest are high. With the
		/// accent on the first, the first is high and the rest are low. Otherwise elements 1
		/// through pos are high and the rest are low. For example, four characters with the accent
		/// on the third (pos 2) give low, high, high, low.
		/// </summary>
		private void FixPosition(IList<FineSpeechReadingElement> block) {
			block = block.Where(_ => _.IsAccnentSettable).ToList();
			var e = block.FirstOrDefault(_ => _.HasAccent);
			var pos = block.IndexOf(e);

			for (int i = 0; i < block.Count; i++) {
				if (pos < 0) {
					if (i == 0) {
						block[i].IsHighPosition = false;
					} else {
						block[i].IsHighPosition = true;
					}
				} else if (pos == 0) {
					if (i == 0) {
						block[i].IsHighPosition = true;
					} else {
						block[i].IsHighPosition = false;
					}
				} else {
					if (i >= 1 && i <= pos) {
						block[i].IsHighPosition = true;
					} else {
						block[i].IsHighPosition = false;
					}
				}
			}
		}

		/// <summary>
		/// Keeps the first accent in each block, drops the others, and redoes positions. It runs
		/// after construction and after every structural change.
		/// </summary>
		private void FixAll() {
			foreach (var block in Split(this)) {
				var e = block.FirstOrDefault(_ => _.HasAccent);
				FixAccent(e, block);
				FixPosition(block);
			}
		}

		public override string ToString() {
			return string.Join("", this.Select(_ => _.ToString()));
		}

		/// <summary>
		/// Each structural override keeps the PropertyChanged subscription in step with membership,
		/// then re-fixes every block and raises TextChanged.
		/// </summary>
		protected override void InsertItem(int index, FineSpeechReadingElement item) {
			item.PropertyChanged += Item_PropertyChanged;
			base.InsertItem(index, item);
			FixAll();
			TextChanged?.Invoke(this, EventArgs.Empty);
		}

		protected override void RemoveItem(int index) {
			this[index].PropertyChanged -= Item_PropertyChanged;
			base.RemoveItem(index);
			FixAll();
			TextChanged?.Invoke(this, EventArgs.Empty);
		}

		protected override void SetItem(int index, FineSpeechReadingElement item) {
			this[index].PropertyChanged -= Item_PropertyChanged;
			item.PropertyChanged += Item_PropertyChanged;
			base.SetItem(index, item);
			FixAll();
			TextChanged?.Invoke(this, EventArgs.Empty);
		}

		protected override void ClearItems() {
			for (int i = 0; i < this.Count; i++) {
				this[i].PropertyChanged -= Item_PropertyChanged;
			}
			base.ClearItems();
			FixAll();
			TextChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	public class FineSpeechReadingElement : INotifyPropertyChanged {
		private bool _HasAccent;
		private bool _IsHighPosition;

		/// <summary>
		/// Char keeps only the first character, so the ’ of a two-character match lives on as
		/// HasAccent.
		/// </summary>
		public FineSpeechReadingElement(string str, bool hasAccent = false) {
			Char = str.Substring(0, 1);
			IsAccnentSettable = true;
			IsSepalator = false;
			IsEmpty = false;
			HasAccent = hasAccent;
		}

		/// <summary>
		/// Separator and empty elements have no character and are never accent-settable.
		/// </summary>
		public FineSpeechReadingElement(bool isSepalater = false, bool isEmpty = false) {
			Char = string.Empty;
			IsAccnentSettable = false;
			IsSepalator = isSepalater;
			IsEmpty = isEmpty;
		}

		public string Text {
			get {
				return this.ToString();
			}
		}

		public string Char { get; }
		public bool IsSepalator { get; }
		public bool IsEmpty { get; }
		public bool IsAccnentSettable { get; }

		/// <summary>
		/// On a non-settable element, any assignment forces false without raising PropertyChanged.
		/// </summary>
		public bool HasAccent {
			get { return _HasAccent; }
			set {
				if (!IsAccnentSettable) {
					_HasAccent = false;
					return;
				}
				SetField(ref _HasAccent, value);
			}
		}

		/// <summary>
		/// Written by FineSpeechReading.FixPosition after accent changes.
		/// </summary>
		public bool IsHighPosition {
			get { return _IsHighPosition; }
			set {
				SetField(ref _IsHighPosition, value);
			}
		}

		/// <summary>
		/// The empty check comes first, so an element flagged both empty and separator renders
		/// nothing.
		/// </summary>
		public override string ToString() {
			if (IsEmpty) {
				return string.Empty;
			}
			if (IsSepalator) {
				return "＿";
			}
			if (HasAccent) {
				return Char + "’";
			}
			return Char;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "") {
			if (EqualityComparer<T>.Default.Equals(field, value)) {
				return false;
			}
			field = value;
			RaisePropertyChanged(name);
			return true;
		}

		protected virtual void RaisePropertyChanged([CallerMemberName] string name = "") {
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}
}
