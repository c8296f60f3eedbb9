using System.Collections.ObjectModel;

namespace Cydevex.Voices
{
    /// <summary>
    /// 音声の一覧。設定に保存される IDName で引けます。
    /// </summary>
    public class VoiceCollection<T> : KeyedCollection<string, T> where T : IVoice
    {
        protected override string GetKeyForItem(T item)
        {
            return item.IDName;
        }
    }
}
