/*
 * Edits one word for a voice dictionary: the caller must set Dic to the target dictionary, and
 * Text holds the word. OK registers the word and then raises CloseRequested. Cancel also raises
 * CloseRequested, but first offers to save the word through a Yes/No message box if the word is
 * not empty and not already in the dictionary. Both paths register the same kind of entry: an
 * empty reading, the Unknown kind and no options.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.WindowManaging;
using Cydevex.Voices.Dictionary;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;

namespace Cydevex.JukeDoX.ViewModels
{
    class MuteDictionaryEntryViewModel
    {
        public event EventHandler CloseRequested;


        public MuteDictionaryEntryViewModel()
        {
            // RaiseLatestValueOnSubscribe makes OK see the initial empty string at once, so OK
            // starts disabled. DistinctUntilChanged stops a repeated equal value from running
            // CanOK again.
            this.Text = new ReactiveProperty<string>(string.Empty, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

            // Starts with a null value, so CanOK returns false until a dictionary is assigned.
            this.Dic = new ReactiveProperty<IVoiceDictionary>();

            // OK is enabled only while the text is not empty, a dictionary is set and it does not
            // already contain the text.
            // This is re-evaluated each time Text changes.
            this.OK = Text
              .Select(t => CanOK(t))
              .ToReactiveCommand();
            this.OK.Subscribe(() => DoOK());

            this.Cancel = Text
              .Select(t => CanCancel(t))
              .ToReactiveCommand();
            // CanCancel always returns true, so Cancel is always enabled.
            this.Cancel.Subscribe(() => DoCancel());
        }

    
        public ReactiveProperty<IVoiceDictionary> Dic
        {
            get;
        }

        public ReactiveProperty<string> Text
        {
            get;
        }
        public ReactiveCommand OK { get; }
 

        public ReactiveCommand Cancel { get; }
 


   
        /// <summary>
        /// Returns false for a null or empty word, a missing dictionary, or a word the dictionary
        /// already contains. For example, "abc" returns false once "abc" is registered.
        /// </summary>
        private bool CanOK(string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                return false;
            }

            var dic = Dic.Value;

            if (dic == null)
            {
                return false;
            }

            if (dic.Contains(word))
            {
                return false;
            }


            return true;
        }

        private bool CanCancel(string word)
        {
            return true;
        }

        private void DoOK()
        {
            var dic = Dic.Value;

            var word = Text.Value;


            // Dic.Value is not checked here because the command can only run while CanOK last
            // returned true.
            dic.Register(new VoiceDictionaryEntry
            {
                 Word = word, 
                 Reading = string.Empty,
                 Kind = VoiceDictionaryEntryKinds.Unknown,
                 Option = VoiceDictionaryEntryOptions.None,
            });

            this.CloseRequested?.Invoke(this, EventArgs.Empty);
        }
        public void DoCancel()
        {
            var dic = Dic.Value;

            var word = Text.Value;
            // CanOK must run first. Because of the && short-circuit, ConfirmSave, which uses
            // Dic.Value without a null check, is only reached when a dictionary is set. The dialog
            // also appears only for a word that would be new.
            if (CanOK(word) && ConfirmSave(word))
            {
                dic.Register(new VoiceDictionaryEntry
                {
                    Word = word,
                    Reading = string.Empty,
                    Kind = VoiceDictionaryEntryKinds.Unknown,
                    Option = VoiceDictionaryEntryOptions.None,
                });
            }

            // Raised whether or not the user chose to save.
            this.CloseRequested?.Invoke(this, EventArgs.Empty);
        }

        private bool ConfirmSave(string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                return false;
            }

            if (Dic.Value.Contains(word))
            {
                return false;
            }


            var message = "編集中の内容を保存しますか?";
            var caption = "保存確認";

            // Any answer other than Yes returns false, so nothing is saved.
            return    MessageBox.Show(message, caption, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }
    }
}
