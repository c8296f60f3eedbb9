/*
 * Backs a dialog that edits one voice-dictionary entry. It holds the word, reading and
 * part-of-speech kind as bindable properties, test-plays the reading through the FineSpeech
 * control, and saves or overwrites the entry in the dictionary passed to Init. Init must run
 * before any dialog method, because they all use the dictionary it stores. Setting Reading
 * normalizes the text through ReadingFactory and swaps in a new FineSpeechReading. That
 * collection's TextChanged event is watched, so accent edits made on its elements flow back into
 * Reading without the elements being rebuilt.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Cydevex.JukeDoX.Voices;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.FineSpeech.Wrapper;
using Cydevex.Voices.FineSpeech.UserDictionary;

namespace Cydevex.Voices.FineSpeech.WPF.Model {
	public class FineSpeechEditEntryModel : INotifyPropertyChanged {
		/// <summary>
		/// Decides in IsNeedSave whether the entry built from the fields differs from the stored
		/// one.
		/// </summary>
		private readonly DictionaryEntryEqualityComparer comparer = new DictionaryEntryEqualityComparer();

		private readonly IVoiceService voice;
		private readonly FineSpeechVoiceControl vc;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The FineSpeech control is read from the service once here, and TestPlay uses it later.
		/// Kind starts at the noun kind, the same fallback the second Init uses for a null kind.
		/// </summary>
		public FineSpeechEditEntryModel(IVoiceService voice) {
			this.voice = voice;
			this.vc = voice.FineSpeech;

			this.Word = "";
			// Because _Reading starts null, this assignment goes through the normalizer and also
			// creates the first Elements collection.
			this.Reading = "";
			this.Kind = UserDicWordKind.ATTS_D_POS_MEI_SI;
		}

		private IVoiceDictionary dic { get; set; }

		/// <summary>
		/// Loads the fields from an existing entry. A null word or reading becomes empty text, and
		/// the kind comes from the entry's GetFSKind.
		/// </summary>
		public void Init(IVoiceDictionary d, VoiceDictionaryEntry ve, bool isNew) {
			this.dic = d;

			this.IsNewMode = isNew;
			this.Word = ve.Word ?? "";
			this.Reading = ve.Reading ?? "";
			this.Kind = ve.GetFSKind();
		}

		/// <summary>
		/// Same as the entry overload but takes loose values; a null kind falls back to the noun
		/// kind.
		/// </summary>
		public void Init(IVoiceDictionary d, string word, string reading, UserDicWordKind? kind, bool isNew) {
			this.dic = d;

			this.IsNewMode = isNew;
			this.Word = word ?? "";
			this.Reading = reading ?? "";
			this.Kind = kind ?? UserDicWordKind.ATTS_D_POS_MEI_SI;
		}

		#region member
		private bool _IsNewMode;
		public bool IsNewMode {
			get { return _IsNewMode; }
			set { SetField(ref _IsNewMode, value); }
		}

		private string _Word;
		public string Word {
			get { return _Word; }
			set { SetField(ref _Word, value); }
		}

		private string _Reading;
		public string Reading {
			get {
				return _Reading;
			}
			// The stored text is the normalized form, not what was assigned. For example, "カタ1" is
			// stored as "カタ", because the widened digit is not a kept character.
			set {
				if (_Reading == value) {
					return;
				}

				var elms = ReadingFactory.CreateReading(value);
				var newReading = elms.ToString();
				// When the normalized text equals the current one, nothing is raised and the
				// existing Elements stay, along with their accent and position state.
				if (_Reading == newReading) {
					return;
				}

				_Reading = newReading;

				RaisePropertyChanged();

				// Elements is replaced after the Reading notification, so handlers of Reading
				// still see the old collection.
				this.Elements = elms;
			}
		}

		private FineSpeechReading _Elements;
		public FineSpeechReading Elements {
			get {
				return _Elements;
			}
			set {
				if (_Elements == value) {
					return;
				}
				// Moving the subscription stops a replaced collection from still writing its text
				// into Reading.
				DettachObserver(_Elements);
				AttachObserver(value);
				_Elements = value;

				RaisePropertyChanged();
			}
		}

		private UserDicWordKind _Kind;
		public UserDicWordKind Kind {
			get { return _Kind; }
			set { SetField(ref _Kind, value); }
		}

		private void DettachObserver(FineSpeechReading e) {
			if (e == null) {
				return;
			}

			e.TextChanged -= Elements_TextChanged;
		}

		private void AttachObserver(FineSpeechReading e) {
			if (e == null) {
				return;
			}

			e.TextChanged += Elements_TextChanged;
		}

		/// <summary>
		/// Writes the field directly instead of going through the Reading setter. This way the text
		/// coming back from an accent edit is not parsed again and Elements is not rebuilt; only
		/// the Reading notification is raised.
		/// </summary>
		private void Elements_TextChanged(object sender, EventArgs e) {
			var newReading = (sender as FineSpeechReading).ToString();
			if (_Reading == newReading) {
				return;
			}

			_Reading = newReading;

			RaisePropertyChanged("Reading");
		}
		#endregion
		#region service
		/// <summary>
		/// IsNeedSave, Save and Overwrite each work with a fresh snapshot of Word, Reading and Kind
		/// built here.
		/// </summary>
		private VoiceDictionaryEntry CreateEntry() {
			var ve = new VoiceDictionaryEntry {
				Word = Word,
				Reading = Reading,
			};
			ve.SetFSKind(Kind);
			// Entries built here always carry option None.
			ve.Option = VoiceDictionaryEntryOptions.None;

			return ve;
		}

		public string ValidateWord(string arg) {
			return new WordValidator(arg).Validate();
		}

		public string ValidateReading(string arg) {
			return new ReadingValidator(arg).Validate();
		}

		/// <summary>
		/// The synthesized text is Reading itself, including its ’ accent marks.
		/// </summary>
		public async System.Threading.Tasks.Task TestPlay() {
			var data = vc.SynthReading(Reading);
			await vc.TestPlayer.Play(data.WaveBuffer, 22050, 16);
		}
		#endregion
		#region for Dialog
		/// <summary>
		/// True when the word is missing, or when the stored entry and the snapshot differ by the
		/// comparer.
		/// </summary>
		public bool IsNeedSave() {
			if (!dic.Contains(Word)) {
				return true;
			}

			var stored = dic.Get(Word);
			var e = CreateEntry();
			return !comparer.Equals(stored, e);
		}

		public bool IsOverwriting() {
			return dic.Contains(Word);
		}

		public void Save() {
			dic.Register(CreateEntry());
		}

		/// <summary>
		/// Unregisters the word before registering the snapshot, whereas Save only registers.
		/// </summary>
		public void Overwrite() {
			var ve = CreateEntry();
			dic.UnRegister(ve.Word);
			dic.Register(ve);
		}
		#endregion
		#region INotifyPropertyChanged Members
		/// <summary>
		/// Returns false and raises nothing when the value is unchanged; the calling property's
		/// name becomes the event's property name.
		/// </summary>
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
		#endregion
	}
}
