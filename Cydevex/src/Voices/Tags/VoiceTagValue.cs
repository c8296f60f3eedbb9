namespace Cydevex.Voices.Tags
{
    /// <summary>
    /// A value to put in a tag; Label is the text the lists show.
    /// </summary>
    public class VoiceTagValue
    {
        public VoiceTagValue(string value, string label = null)
        {
            Value = value;
            Label = label ?? value;
        }

        public string Value { get; }
        public string Label { get; }

        public override string ToString()
        {
            return Label;
        }
    }
}
