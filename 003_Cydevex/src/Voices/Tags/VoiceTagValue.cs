namespace Cydevex.Voices.Tags
{
    /// <summary>
    /// タグに入れる値。Label は一覧に表示する文字列です。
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
