using System.Collections.Generic;
using System.Globalization;
using Cydevex.Voices.Dictionary;

namespace Cydevex.Voices.FineSpeech.UserDictionary
{
    /// <summary>
    /// The engine's user dictionary. At start the file is created if missing and loaded into every
    /// instance, and its words are listed here; Save rewrites the file from this list and reloads
    /// it, Restore and IsDirty read the file.
    /// </summary>
    public class FineSpeechDictionary : VoiceDictionaryBase, IDictionaryEntryValidator
    {
        private readonly FineSpeechInstanceCollection instances;

        internal FineSpeechDictionary(FineSpeechInstanceCollection instances)
        {
            this.instances = instances;
            instances.LoadUserDictonary();
            Restore();
        }

        public override string DisplayName => "FineSpeech";

        public override VoiceLanguage Language { get; } = new VoiceLanguage(CultureInfo.GetCultureInfo("ja-JP"));

        public override IDictionaryEntryValidator Validator => this;

        /// <summary>
        /// The engine needs a valid word and reading and a part of speech.
        /// </summary>
        public bool IsValid(VoiceDictionaryEntry e)
        {
            return new WordValidator(e.Word).Validate() == null && new ReadingValidator(e.Reading).Validate() == null
                && e.Kind != VoiceDictionaryEntryKinds.Unknown;
        }

        protected override IEnumerable<VoiceDictionaryEntry> Load()
        {
            return instances.EnumEntries();
        }

        protected override void Store(IEnumerable<VoiceDictionaryEntry> entries)
        {
            instances.UpdateDictionary(entries);
        }
    }
}
