/*
 * Supplies the design-time constructor with a named dictionary holding four sample entries, so the
 * designer can show a list and a selected entry.
 */
namespace Cydevex.JukeDoX.Controls.Voice.ViewModels
{
    using Cydevex.Voices.Dictionary;

    public class DummyDictionary : VoiceDictionaryBase
    {
        private readonly string name;

        public DummyDictionary(string name)
        {
            this.name = name;

            // At least one entry is required because the design constructor calls First() on this
            // dictionary.
            this.Register(new VoiceDictionaryEntry() { Word = "単語0", Reading = "読み0", Kind = 0, Option = 0 });
            this.Register(new VoiceDictionaryEntry() { Word = "単語1", Reading = "読み1", Kind = 0, Option = 0 });
            this.Register(new VoiceDictionaryEntry() { Word = "単語2", Reading = "読み2", Kind = 0, Option = 0 });
            this.Register(new VoiceDictionaryEntry() { Word = "単語3", Reading = "読み3", Kind = 0, Option = 0 });
        }

        public override string DisplayName
        {
            get
            {
                return this.name;
            }
        }
    }
}
