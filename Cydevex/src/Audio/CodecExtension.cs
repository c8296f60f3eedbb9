namespace Cydevex.Audio
{
    public static class CodecExtension
    {
        /// <summary>
        /// The extension with its leading dot, the same one the encoder gives the file it writes.
        /// </summary>
        public static string GetExtension(this Codec codec)
        {
            return codec == Codec.AAC ? ".m4a" : "." + codec.ToString().ToLowerInvariant();
        }

        public static string GetName(this Codec codec)
        {
            return codec.ToString();
        }

        /// <summary>
        /// Bits per second
        /// </summary>
        public static int GetValue(this BitRate bitRate)
        {
            return (int)bitRate;
        }

        public static string GetDisplayValue(this BitRate bitRate)
        {
            return (bitRate.GetValue() / 1000) + "kbps";
        }
    }
}
