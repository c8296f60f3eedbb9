/*
 * Holds a word list as an observable collection, loaded through MuteDictionaryReader and saved
 * through MuteDictionaryWriter. Entries added after construction go through InsertItem, which
 * strips all but the word and keeps comparer order. Lookups match words by exact ordinal equality.
 * IsDirty and Restore both reread the file.
 */
using Cydevex.Voices.Dictionary;
using System;

using System.Linq;
using System.Collections.ObjectModel;

namespace Cydevex.JukeDoX.Voices.Mute
{
    public class MuteDictionary : ObservableCollection<VoiceDictionaryEntry>, IVoiceDictionary
    {
        private readonly MuteDictionaryReader Reader;
        private readonly MuteDictionaryWriter Writer;
        private readonly DictionaryEntryComparer comp = new DictionaryEntryComparer();

        public Guid VoiceEngine { get; } = Guid.Empty;
        public string DisplayName { get; } = "読上げ省略";

        public MuteDictionary(MuteDictionaryReader reader, MuteDictionaryWriter writer)
        : base(reader.Read())
        {
            Reader = reader;
            Writer = writer;
        }

        public Cydevex.Voices.VoiceLanguage Language { get; }

        public IDictionaryEntryValidator Validator { get; } = new MuteEntryValidator();

        /// <summary>
        /// Adds only a word not yet present, then returns the stored entry, so for a duplicate the
        /// caller gets the existing entry, not newEntry.
        /// </summary>
        public VoiceDictionaryEntry Register(VoiceDictionaryEntry newEntry)
        {
            if(!Contains(newEntry.Word))
            {
                Add(newEntry);
                return Get(newEntry.Word);
            }
            else
            {
                return Get(newEntry.Word);
            }
        }

        public void UnRegister(string sWord)
        {
            if (Contains(sWord))
            {
                Remove(Get(sWord));
            }
        }

        public int IndexOf(string word)
        {
            return base.IndexOf(Get(word));
        }

        public virtual VoiceDictionaryEntry Get(string word)
        {
            // SingleOrDefault yields null for a missing word and throws if two entries share it.
            return this.SingleOrDefault((VoiceDictionaryEntry e) => StringComparer.Ordinal.Equals(e.Word, word));
        }

        public virtual bool Contains(string word)
        {
            return this.Any((VoiceDictionaryEntry e) => StringComparer.Ordinal.Equals(e.Word, word));
        }

        public void Save()
        {
            Writer.Write(this);
        }

        public void Restore()
        {
            Clear();
            foreach(VoiceDictionaryEntry e in Reader.Read())
            {
                Add(e);
            }
        }

        public bool IsDirty()
        {
            // Rereads the file on each call; the count check handles the quick case, and the two
            // Except calls catch the rest under VoiceDictionaryEntry's own equality.
            VoiceDictionaryEntry[] stored = Reader.Read().ToArray();
            if (stored.Length != Count)
            {
                // 項目数が不一致
                return true;
            }
            VoiceDictionaryEntry[] current = this.ToArray();
            if (stored.Except(current).Any())
            {
                return true;
            }
            return current.Except(stored).Any();
        }

        protected override void InsertItem(int index, VoiceDictionaryEntry item)
        {
            // Clears the reading, kind and option on the caller's object and ignores index, so
            // every entry is stored as a bare word at its sorted position.
            item.Reading = "";
            item.Kind = 0;
            item.Option = 0;

            if (Count < 1)
            {
                base.InsertItem(index, item);
                return;
            }

            for (int i = 0; i < Count; i++)
            {
                // Inserts before the first entry the comparer ranks equal or higher; with entries
                // A and C, adding B lands at 1 if the comparer orders B between them.
                if (comp.Compare(item.Word, base[i].Word) <= 0)
                {
                    // 挿入する位置
                    base.InsertItem(i, item);
                    return;
                }
            }
            // 最後に追加
            base.InsertItem(Count, item);
        }

        /// <summary>
        /// Replacing or moving an item goes straight to the base, so neither the sort order nor the
        /// field reset applies here.
        /// </summary>
        protected override void SetItem(int index, VoiceDictionaryEntry item)
        {
            base.SetItem(index, item);
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            base.MoveItem(oldIndex, newIndex);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
