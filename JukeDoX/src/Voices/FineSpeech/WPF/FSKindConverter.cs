using Cydevex.Voices.Dictionary;
using Cydevex.Voices.FineSpeech.UserDictionary;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Cydevex.Voices.FineSpeech.WPF {
	/// <summary>
	/// Shows an entry's part of speech by its FineSpeech label, for the dictionary manager's list.
	/// </summary>
	public class FSKindConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			return (value as VoiceDictionaryEntry)?.GetFSKind().ToDisplayString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return Binding.DoNothing;
		}
	}
}
