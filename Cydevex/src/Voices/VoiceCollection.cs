using System.Collections.ObjectModel;

namespace Cydevex.Voices
{
    /// <summary>
    /// Voices, looked up by the IDName the settings store.
    /// </summary>
    public class VoiceCollection<T> : KeyedCollection<string, T> where T : IVoice
    {
        protected override string GetKeyForItem(T item)
        {
            return item.IDName;
        }
    }
}
