using System.Collections.ObjectModel;

namespace Cydevex.Voices.SAPI.UserDictionary
{
    /// <summary>
    /// The SAPI dictionaries, one per language and looked up by it.
    /// </summary>
    public class SAPIDictionaryCollection : KeyedCollection<VoiceLanguage, SAPIDictionary>
    {
        protected override VoiceLanguage GetKeyForItem(SAPIDictionary item)
        {
            return item.Language;
        }
    }
}
