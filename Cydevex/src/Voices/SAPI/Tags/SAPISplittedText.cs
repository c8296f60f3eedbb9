namespace Cydevex.Voices.SAPI.Tags
{
    /// <summary>
    /// A piece cut by TagSplitter: either text, or a rate or volume.
    /// </summary>
    public class SAPISplittedText
    {
        public string Text { get; set; }
        public int? Rate { get; set; }
        public int? Volume { get; set; }
    }
}
