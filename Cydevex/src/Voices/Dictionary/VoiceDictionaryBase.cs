/*
 * An observable list of dictionary entries with lookup by exact ordinal word match, where Register
 * keeps one entry per word by replacing any match. Save passes a snapshot to Store, Restore
 * refills the list from Load, and IsDirty compares Load's result with the list. Subclasses
 * override Load and Store to keep entries elsewhere; by default copies stay in a field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// A dictionary in memory. Load and Store decide where it is kept; by default it keeps a copy
    /// of the entries at the last Save.
    /// </summary>
    public abstract class VoiceDictionaryBase : ObservableCollection<VoiceDictionaryEntry>, IVoiceDictionary
    {
        /// <summary>
        /// Empty until the first Save, so an earlier Restore empties the list.
        /// </summary>
        private VoiceDictionaryEntry[] saved = new VoiceDictionaryEntry[0];

        public abstract string DisplayName { get; }

        public virtual VoiceLanguage Language { get; }

        public virtual IDictionaryEntryValidator Validator { get; }

        public bool Contains(string word)
        {
            return IndexOf(word) >= 0;
        }

        public VoiceDictionaryEntry Get(string word)
        {
            var i = IndexOf(word);
            return i < 0 ? null : this[i];
        }

        public int IndexOf(string word)
        {
            for (var i = 0; i < Count; i++)
            {
                // Ordinal, so "ABC" and "ＡＢＣ" are different words; a null word matches only null.
                if (StringComparer.Ordinal.Equals(this[i].Word, word))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// An entry of the same word is replaced.
        /// </summary>
        public VoiceDictionaryEntry Register(VoiceDictionaryEntry newEntry)
        {
            var i = IndexOf(newEntry.Word);
            if (i < 0)
            {
                Add(newEntry);
            }
            else
            {
                this[i] = newEntry;
            }
            return newEntry;
        }

        public void UnRegister(string sWord)
        {
            var i = IndexOf(sWord);
            if (i >= 0)
            {
                RemoveAt(i);
            }
        }

        public void Save()
        {
            // ToArray fixes the entries passed even if the list changes during Store.
            Store(this.ToArray());
        }

        public void Restore()
        {
            // Clearing first means Load's entries replace the list rather than join it.
            Clear();
            foreach (var e in Load())
            {
                Add(e);
            }
        }

        /// <summary>
        /// Compares with the saved entries as sets.
        /// </summary>
        public bool IsDirty()
        {
            var stored = Load().ToArray();
            // Except ignores repeats, so the length check catches [a, b] against [a, a, b].
            return stored.Length != Count || stored.Except(this).Any() || this.Except(stored).Any();
        }

        /// <summary>
        /// The saved entries, as new instances.
        /// </summary>
        protected virtual IEnumerable<VoiceDictionaryEntry> Load()
        {
            // Copies, so editing restored entries leaves the saved snapshot unchanged.
            return saved.Select(Copy);
        }

        protected virtual void Store(IEnumerable<VoiceDictionaryEntry> entries)
        {
            saved = entries.Select(Copy).ToArray();
        }

        private static VoiceDictionaryEntry Copy(VoiceDictionaryEntry e)
        {
            return new VoiceDictionaryEntry { Word = e.Word, Reading = e.Reading, Kind = e.Kind, Option = e.Option };
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
