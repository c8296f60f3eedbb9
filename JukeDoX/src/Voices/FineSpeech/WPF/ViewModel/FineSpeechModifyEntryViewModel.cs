/*
 * Runs the dialog that adds or edits one speech-dictionary entry on top of a
 * FineSpeechEditEntryModel. Word, Reading and Kind are two-way synchronized with the model, and
 * the model validates Word and Reading, while Elements and IsWordReadOnly follow model properties
 * one way. The element commands change or replace items in the current reading, and TestPlay and
 * OK are enabled only while the relevant fields pass validation. OK saves through TrySave and then
 * calls the CloseWindow delegate, which the owner of the window must set; Cancel only closes.
 */
namespace Cydevex.Voices.FineSpeech.WPF.ViewModel
{
    using System;
    using System.Linq;
    using System.Windows;
    using Reactive.Bindings;
    using Reactive.Bindings.Extensions;
    using System.Threading.Tasks;
    using System.Reactive.Linq;
    using Cydevex.JukeDoX;
    using Cydevex.JukeDoX.Properties;
    using Cydevex.JukeDoX.Voices.FineSpeech.UserDictionary;
    using Cydevex.Voices.FineSpeech.WPF.Model;
    using Cydevex.Voices.FineSpeech.Wrapper;

    public class FineSpeechModifyEntryViewModel
    {
        private readonly FSUserDicConverter conv;

        public FineSpeechModifyEntryViewModel(FineSpeechEditEntryModel model)
        {
            // This constructor works only at runtime: design mode is rejected here, so the
            // parameterless constructor is the only one that builds an instance there.
            if (WPFHelper.IsInDesignMode)
            {
                throw new InvalidOperationException();
            }

            this.Model = model;

            // An existing entry (IsNewMode false) locks the word, so only a newly added entry can
            // change it; this flag also picks the title and the save path in TrySave.
            this.IsWordReadOnly = model
                .ObserveProperty(m => !m.IsNewMode)
                .ToReadOnlyReactiveProperty();

            // True gives the edit caption and false gives the add caption.
            this.Title = this.IsWordReadOnly
                .Select(b => b ? "日本語音声辞書編集" : "日本語音声辞書追加")
                .ToReadOnlyReactiveProperty();

            // Each change is checked by Model.ValidateWord, and the result feeds ObserveHasErrors,
            // which controls whether OK is enabled.
            this.Word = this.Model
                .ToReactivePropertyAsSynchronized(m => m.Word)
                .SetValidateNotifyError((string v) => this.Model.ValidateWord(v));

            this.Reading = this.Model
                .ToReactivePropertyAsSynchronized(m => m.Reading)
                .SetValidateNotifyError((string v) => this.Model.ValidateReading(v));

            this.Elements = this.Model
                .ObserveProperty(m => m.Elements)
                .ToReadOnlyReactiveProperty();

            this.Kind = this.Model.ToReactivePropertyAsSynchronized(m => m.Kind);

            // Test play is enabled only while Reading has no validation errors; errors in Word do
            // not block it.
            this.TestPlay = this.Reading.ObserveHasErrors.Inverse().ToAsyncReactiveCommand();
            this.TestPlay.Subscribe(async () => await this.DoTestPlay());

            this.SetAccent = new ReactiveCommand<FineSpeechReadingElement>();
            this.SetAccent.Subscribe(element => this.OnSetAccent(element));

            this.SetSeparator = new ReactiveCommand<FineSpeechReadingElement>();
            this.SetSeparator.Subscribe(element => this.OnSetSeparator(element));

            this.SetEmpty = new ReactiveCommand<FineSpeechReadingElement>();
            this.SetEmpty.Subscribe(element => this.OnSetEmpty(element));

            // OK is enabled only when the latest HasErrors values of Word and Reading are both
            // false; for example, a valid word with an invalid reading keeps it disabled.
            this.OK = new[] { this.Word.ObserveHasErrors, this.Reading.ObserveHasErrors }
                .CombineLatestValuesAreAllFalse()
                .ToReactiveCommand();
            this.OK.Subscribe(this.DoOK);

            this.Cancel = new ReactiveCommand();
            this.Cancel.Subscribe(this.DoCancel);
        }

        /// <summary>
        /// Fills the model with fixed sample values and wires only Word, Reading, Elements and
        /// Kind; Title, IsWordReadOnly, CloseWindow and every command stay null in an instance
        /// built this way.
        /// </summary>
        [Obsolete]
        public FineSpeechModifyEntryViewModel()
        {
            this.Model = new FineSpeechEditEntryModel(null);
            this.Model.Init(null, "単語", "タンゴ", UserDicWordKind.ATTS_D_POS_MEI_SI, true);

            this.Word = this.Model
                .ToReactivePropertyAsSynchronized(m => m.Word)
                .SetValidateNotifyError((string v) => this.Model.ValidateWord(v));

            this.Reading = this.Model
                .ToReactivePropertyAsSynchronized(m => m.Reading)
                .SetValidateNotifyError((string v) => this.Model.ValidateReading(v));

            this.Elements = this.Model
                .ObserveProperty(m => m.Elements)
                .ToReadOnlyReactiveProperty();

            this.Kind = this.Model.ToReactivePropertyAsSynchronized(m => m.Kind);
        }

        #region Source for Binding

        /// <summary>
        /// Every read of this property creates a new data source.
        /// </summary>
        public UserDicWordKindDataSource Kinds => new UserDicWordKindDataSource();

        #endregion Source for Binding

        /// <summary>
        /// The owner of the window must assign this before OK or Cancel runs, because DoOK and
        /// DoCancel invoke it directly.
        /// </summary>
        public Action CloseWindow { get; set; }

        public ReadOnlyReactiveProperty<string> Title { get; }

        public FineSpeechEditEntryModel Model { get; }

        public ReactiveProperty<string> Word { get; }

        public ReactiveProperty<string> Reading { get; }

        public ReadOnlyReactiveProperty<bool> IsWordReadOnly { get; }

        public ReadOnlyReactiveProperty<FineSpeechReading> Elements { get; }

        public ReactiveProperty<UserDicWordKind> Kind { get; }

        public ReactiveCommand<FineSpeechReadingElement> SetAccent { get; }

        public ReactiveCommand<FineSpeechReadingElement> SetSeparator { get; }

        public ReactiveCommand<FineSpeechReadingElement> SetEmpty { get; }

        public AsyncReactiveCommand TestPlay { get; }

        public ReactiveCommand OK { get; }

        public ReactiveCommand Cancel { get; }

        public void OnClosing()
        {
        }

        private void OnSetAccent(FineSpeechReadingElement element)
        {
            // Changes the given element in place instead of replacing it in the reading.
            element.HasAccent = true;
        }

        private void OnSetSeparator(FineSpeechReadingElement element)
        {
            // Finds the element's position in the current reading with IndexOf and puts a new
            // element built as (true, false) there; the reading object itself is edited, not
            // replaced.
            var reading = this.Elements.Value;
            var index = reading.IndexOf(element);
            reading[index] = new FineSpeechReadingElement(true, false);
        }

        private void OnSetEmpty(FineSpeechReadingElement element)
        {
            // Works like OnSetSeparator, but the replacement element is built as (false, true).
            var reading = this.Elements.Value;
            var index = reading.IndexOf(element);
            reading[index] = new FineSpeechReadingElement(false, true);
        }

        private async Task DoTestPlay()
        {
            await this.Model.TestPlay();
        }

        private void DoOK()
        {
            // Saving runs first, and the window closes afterwards even when TrySave wrote nothing,
            // for example when the user declines the overwrite confirmation.
            this.TrySave();
            this.CloseWindow();
        }

        private void DoCancel()
        {
            this.CloseWindow();
        }

        private void TrySave()
        {
            // In edit mode a save needs no confirmation: Overwrite runs when the model reports an
            // overwrite, and Save runs otherwise. In new mode an overwrite first asks
            // ConfirmOverwrite and writes nothing if the answer is No. In both modes nothing is
            // written while IsNeedSave is false.
            if (this.IsWordReadOnly.Value)
            {
                if (this.Model.IsNeedSave())
                {
                    if (this.Model.IsOverwriting())
                    {
                        this.Model.Overwrite();
                    }
                    else
                    {
                        this.Model.Save();
                    }
                }
            }
            else if (this.Model.IsNeedSave())
            {
                if (this.Model.IsOverwriting())
                {
                    if (this.ConfirmOverwrite())
                    {
                        this.Model.Overwrite();
                    }
                }
                else
                {
                    this.Model.Save();
                }
            }
        }

        private bool ConfirmOverwrite()
        {
            var caption = ActivationMessageResource.DicOverwriteConfirmCaption;
            // Only a Yes answer returns true.
            return MessageBox.Show(ActivationMessageResource.DicOverwriteConfirm, caption, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }
    }
}
