/*
 * View model for a dialog in which the user chooses which dictionary entries to import. Reset
 * builds a selection model from the incoming entries and the target dictionary and publishes its
 * importing list through Items. Continue and Cancel both set a flag and raise CloseReqested so the
 * view can close, and GetResult returns the model's result only when Continue was the last
 * command. The expected order is Reset, then show the view, then call GetResult after it closes.
 */
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.GUI.Model;
using Reactive.Bindings;
using System;
using System.Collections.Generic;

namespace Cydevex.JukeDoX.ViewModels
{
    internal class ImportSelectionViewModel
    {
        public ImportSelectionViewModel()
        {
            Model = new ReactiveProperty<ImportSelectionModel>();
            Items = new ReactiveProperty<IList<ImportingDicEntry>>();
            Continue = new ReactiveCommand();
            Continue.Subscribe(() => { OnContinue(); });
            Cancel = new ReactiveCommand();
            Cancel.Subscribe(() => { OnCancel(); });
        }

        public event EventHandler CloseReqested;

        private ReactiveProperty<ImportSelectionModel> Model { get; }

        public ReactiveProperty<IList<ImportingDicEntry>> Items { get; }
        bool IsContinue { get; set; }

        public ReactiveCommand Continue { get; }

        public ReactiveCommand Cancel { get; }

        /// <summary>
        /// Reset must run before Continue, because Model.Value stays null until then. The call also
        /// clears any earlier Continue.
        /// </summary>
        public void Reset(IEnumerable<VoiceDictionaryEntry> es, IVoiceDictionary d)
        {
            Model.Value = new ImportSelectionModel(es, d);
            Items.Value = Model.Value.ImportingList;
            IsContinue = false;
        }

        /// <summary>
        /// Returns null after Cancel, or if the view closes without Continue, because IsContinue
        /// starts false and Reset clears it.
        /// </summary>
        public IEnumerable<VoiceDictionaryEntry> GetResult()
        {
            if(IsContinue)
            {
                return Model.Value.GetResut();
            }
            return null;
        }

        private void OnContinue()
        {
            IsContinue = true;
            // The flag is set before the event is raised, so GetResult already reflects the choice
            // while handlers close the view; with no subscriber, only the flag changes.
            CloseReqested?.Invoke(this, EventArgs.Empty);
        }

        private void OnCancel()
        {
            IsContinue = false;
            CloseReqested?.Invoke(this, EventArgs.Empty);
        }
    }
}
