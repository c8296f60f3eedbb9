/*
 * Holds one word with its reading, kind and option, as properties that raise PropertyChanged only
 * on a real change. It defines value equality over those four fields, so entries from different
 * sources can be matched. The hash is taken from mutable properties, so an entry must not be
 * changed while it is in a hashed set or used as a dictionary key.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// A dictionary entry. Entries with the same word, reading, kind and option are equal.
    /// </summary>
    public class VoiceDictionaryEntry : INotifyPropertyChanged
    {
        private string _Word;
        public string Word
        {
            get => this._Word;
            set => SetField(ref this._Word, value);
        }

        private string _Reading;
        public string Reading
        {
            get => this._Reading;
            set => SetField(ref this._Reading, value);
        }

        private VoiceDictionaryEntryKinds _Kind;
        public VoiceDictionaryEntryKinds Kind
        {
            get => this._Kind;
            set => SetField(ref this._Kind, value);
        }

        private VoiceDictionaryEntryOptions _Option;
        /// <summary>
        /// Options such as the priority
        /// </summary>
        public VoiceDictionaryEntryOptions Option
        {
            get => this._Option;
            set => SetField(ref this._Option, value);
        }

        public override bool Equals(object obj)
        {
            // Strings compare by content with ==, so a null Word equals only another null, not an
            // empty string, though both hash alike.
            return obj is VoiceDictionaryEntry e
                && e.Word == Word && e.Reading == Reading && e.Kind == Kind && e.Option == Option;
        }

        public override int GetHashCode()
        {
            // Option is shifted 8 bits so that it does not cancel Kind: Kind 1 with Option 1 gives
            // 1 ^ 256 = 257, not 0.
            return (Word ?? "").GetHashCode() ^ (Reading ?? "").GetHashCode() ^ (int)Kind ^ ((int)Option << 8);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            return true;
        }
    }
}
