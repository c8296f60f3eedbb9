using System.IO;
using System.Linq;
using System.Text;

namespace Cydevex.IO
{
    public static class TextExtensions
    {
        private static readonly Encoding[] bomEncodings = { Encoding.UTF8, Encoding.Unicode, Encoding.BigEndianUnicode };

        /// <summary>
        /// Reads the rest of the stream as text: in the encoding of its BOM if it has one, else as
        /// UTF-8, else, when that is not valid UTF-8, as Shift_JIS (CP932).
        /// </summary>
        public static string ReadAsText(this Stream stream)
        {
            byte[] bytes;
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                bytes = ms.ToArray();
            }
            foreach (var enc in bomEncodings)
            {
                var bom = enc.GetPreamble();
                if (bytes.Length >= bom.Length && bytes.Take(bom.Length).SequenceEqual(bom))
                {
                    return enc.GetString(bytes, bom.Length, bytes.Length - bom.Length);
                }
            }
            try
            {
                return new UTF8Encoding(false, true).GetString(bytes);
            }
            catch (DecoderFallbackException)
            {
                return Encoding.GetEncoding(932).GetString(bytes);
            }
        }

        public static TextReader ToTextReader(this string text)
        {
            return new StringReader(text);
        }
    }
}
