namespace Cydevex.Audio
{
    public static class CodecExtension
    {
        /// <summary>
        /// 先頭にドットの付いた拡張子。エンコーダーが書き出すファイルの拡張子と同じです。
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
        /// ビット/秒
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
