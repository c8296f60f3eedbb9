using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.MS;

namespace Cydevex.Voices.SAPI.UserDictionary
{
    /// <summary>
    /// Backs the edit dialog for one SAPI dictionary entry. Init must run before the other methods,
    /// which use the voice control and the dictionary. Save and Overwrite change the dictionary in
    /// memory; its Save writes the file.
    /// </summary>
    public class SAPIDictionaryEditModel : INotifyPropertyChanged
    {
        private readonly DictionaryEntryEqualityComparer comparer = new DictionaryEntryEqualityComparer();

        private MSVoiceControl vc;
        private IVoiceDictionary dic;

        public event PropertyChangedEventHandler PropertyChanged;

        public void Init(MSVoiceControl vc, IVoiceDictionary dic, string word, string reading)
        {
            this.vc = vc;
            this.dic = dic;
            this.Language = dic.Language;
            this.Word = word ?? "";
            this.Reading = reading ?? "";
        }

        private bool _IsNewMode;
        public bool IsNewMode
        {
            get { return _IsNewMode; }
            set { SetField(ref _IsNewMode, value); }
        }

        private VoiceLanguage _Language;
        public VoiceLanguage Language
        {
            get { return _Language; }
            private set { SetField(ref _Language, value); }
        }

        private string _Word;
        public string Word
        {
            get { return _Word; }
            set { SetField(ref _Word, value); }
        }

        private string _Reading;
        public string Reading
        {
            get { return _Reading; }
            set { SetField(ref _Reading, value); }
        }

        private VoiceDictionaryEntry CreateEntry()
        {
            return new VoiceDictionaryEntry { Word = Word, Reading = Reading };
        }

        public string ValidateWord(string arg)
        {
            return SAPIDictionary.ValidateWord(arg);
        }

        public string ValidateReading(string arg)
        {
            return SAPIDictionary.ValidateReading(arg);
        }

        public async Task TestPlay()
        {
            var data = vc.Synth(Reading, Language);
            await vc.TestPlayer.Play(data.WaveBuffer, 22050, 16);
        }

        /// <summary>
        /// True when the word is not stored yet, or its stored entry differs from the fields.
        /// </summary>
        public bool IsNeedSave()
        {
            return !dic.Contains(Word) || !comparer.Equals(dic.Get(Word), CreateEntry());
        }

        public bool IsOverwriting()
        {
            return dic.Contains(Word);
        }

        public void Save()
        {
            dic.Register(CreateEntry());
        }

        /// <summary>
        /// Replaces the entry of this word.
        /// </summary>
        public void Overwrite()
        {
            dic.UnRegister(Word);
            dic.Register(CreateEntry());
        }

        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            return true;
        }
    }
}
