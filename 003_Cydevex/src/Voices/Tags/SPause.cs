namespace Cydevex.Voices.Tags
{
    /// <summary>
    /// 無音を入れるタグ。値は秒数 (整数) です。
    /// </summary>
    public class SPause : VoiceTag
    {
        public SPause() : base("ポーズ", "ポーズ", "指定した秒数だけ無音にします。", @"\d+", Range(1, 5))
        {
        }
    }
}
