using System.IO;
using System.Linq;
using System.Text;

namespace Cydevex.IO
{
    public static class TextExtensions
    {
        private static readonly Encoding[] bomEncodings = { Encoding.UTF8, Encoding.Unicode, Encoding.BigEndianUnicode };

        /// <summary>
        /// ストリームの残りを文字列として読みます。BOM があればその符号化、なければ UTF-8、
        /// UTF-8 として不正なら Shift_JIS (CP932) で読みます。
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
