/*
 * Editable, indexable list of voice dictionary entries that raises collection-change events,
 * adding lookup, registration and removal by word. It also exposes a display name, a language and
 * an entry validator, plus save, restore and dirty-state calls.
 */
using System.Collections.Specialized;
using System.Collections.Generic;

namespace Cydevex.Voices.Dictionary
{
    public interface IVoiceDictionary : IList<VoiceDictionaryEntry>, IReadOnlyList<VoiceDictionaryEntry>, INotifyCollectionChanged
    {
        string DisplayName { get; }
        VoiceLanguage Language { get; }
        IDictionaryEntryValidator Validator { get; }
        bool Contains(string word);
        VoiceDictionaryEntry Get(string word);
        int IndexOf(string word);
        /// <summary>
        /// Returns an entry rather than void, so callers receive the entry the dictionary holds
        /// after registering.
        /// </summary>
        VoiceDictionaryEntry Register(VoiceDictionaryEntry newEntry);
        void UnRegister(string sWord);
        void Clear();
        void Save();
        void Restore();
        bool IsDirty();
    }
}
