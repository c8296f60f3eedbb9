namespace Cydevex.Voices.Tags
{
    /// <summary>
    /// 音声エンジンを切り替えるタグ。日本語の値なら FineSpeech、それ以外は Microsoft の音声名です。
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
