using System.Collections.Generic;
using System.IO;
using Cydevex.IO;
using Cydevex.Voices.Dictionary;

namespace Cydevex.Voices.SAPI.UserDictionary
{
    /// <summary>
    /// The user dictionary of one language of the Microsoft voices, kept in its own file in the
    /// export format. At synthesis each word is read as its reading. It validates its own entries.
    /// </summary>
    public class SAPIDictionary : VoiceDictionaryBase, IDictionaryEntryValidator
    {
        private readonly string path;

        public SAPIDictionary(VoiceLanguage language, string path)
        {
            Language = language;
            this.path = path;
            Restore();
        }

        public override string DisplayName => "SAPI辞書 (" + Language.DisplayName + ")";

        public override VoiceLanguage Language { get; }

        public override IDictionaryEntryValidator Validator => this;

        public bool IsValid(VoiceDictionaryEntry e)
        {
            return ValidateWord(e.Word) == null && ValidateReading(e.Reading) == null;
        }

        /// <summary>
        /// The error message, or null for a valid word.
        /// </summary>
        public static string ValidateWord(string word)
        {
            return string.IsNullOrWhiteSpace(word) ? "単語を入力してください。" : null;
        }

        public static string ValidateReading(string reading)
        {
            return string.IsNullOrWhiteSpace(reading) ? "読みを入力してください。" : null;
        }

        protected override IEnumerable<VoiceDictionaryEntry> Load()
        {
            if (!File.Exists(path))
            {
                return new VoiceDictionaryEntry[0];
            }
            using (var fs = File.OpenRead(path))
            using (var r = new DictionaryReader(new StringReader(fs.ReadAsText())))
            {
                return r.GetEntries();
            }
        }

        /// <summary>
        /// Save passes the entries of this dictionary, which the writer takes whole.
        /// </summary>
        protected override void Store(IEnumerable<VoiceDictionaryEntry> entries)
        {
            using (var w = new DictionaryWriter(path))
            {
                w.Write(this);
            }
        }
    }
}
