namespace Cydevex.Voices.SAPI.Tags
{
    /// <summary>
    /// TagSplitter が切り出した断片。テキストか、速さ・音量の指定のどちらかです。
    /// </summary>
    public class SAPISplittedText
    {
        public string Text { get; set; }
        public int? Rate { get; set; }
        public int? Volume { get; set; }
    }
}
