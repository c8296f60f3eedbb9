namespace Cydevex.Voices.Tags
{
    /// <summary>
    /// Inserts silence; the value is in whole seconds.
    /// </summary>
    public class SPause : VoiceTag
    {
        public SPause() : base("ポーズ", "ポーズ", "指定した秒数だけ無音にします。", @"\d+", Range(1, 5))
        {
        }
    }
}
