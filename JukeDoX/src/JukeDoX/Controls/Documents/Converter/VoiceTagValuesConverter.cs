using Cydevex.Voices.Tags;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Cydevex.JukeDoX.Controls.Documents.Converter
{
    /// <summary>
    /// Turns a tag into its values, each paired with the tag, the parameter the editor menu's
    /// InputTag command takes.
    /// </summary>
    public class VoiceTagValuesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tag = value as IVoiceTag;
            return tag?.Values.Select(v => Tuple.Create(tag, v)).ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
