namespace Cydevex.Voices.Tags
{
    /// <summary>
    /// Switches the engine: the Japanese value means FineSpeech, any other value is a Microsoft voice
    /// name.
    /// </summary>
    public class SVChange : VoiceTag
    {
        public SVChange() : base("音声", "音声切替", "ここから読み上げる音声エンジンを切り替えます。", "[^＞]+")
        {
        }

        public void InitJapanese(string lang)
        {
            Values.Insert(0, new VoiceTagValue(lang, "日本語"));
        }
    }
}
