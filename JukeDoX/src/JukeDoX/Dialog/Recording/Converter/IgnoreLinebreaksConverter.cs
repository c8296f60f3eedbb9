/*
 * WPF value converter that shows multi-line text on one line by turning each CRLF into a space
 * plus a zero-width space, and turns that pair back into CRLF on the way back.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace Cydevex.JukeDoX.Dialog.Recording.Converter
{
    public class IgnoreLinebreaksConverter : IValueConverter
    {
        const string Sub = " \u200B"; // NOTE: ゼロ幅スペース (U+200B) を使う。
        const string Lb = "\r\n";


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var s = (string)value;
            // Null or empty strings are returned unchanged; a value that is not a string fails at
            // the cast.
            if (!string.IsNullOrEmpty(s)) return Regex.Replace(s, Lb, Sub);
            else return s;
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var s = (string)value;
            if (!string.IsNullOrEmpty(s)) return Regex.Replace(s, Sub, Lb);
            else return s;
        }
    }
}
