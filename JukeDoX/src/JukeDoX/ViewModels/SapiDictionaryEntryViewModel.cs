/*
 * Presents a SAPI dictionary edit model to a dialog as reactive properties and commands. Word and
 * Reading stay two-way synchronized with the model and are validated by the model's ValidateWord
 * and ValidateReading. Their error states decide whether TestPlay and OK are enabled. The model's
 * IsNewMode picks the title, whether Word is locked, and whether an overwrite needs the user's
 * confirmation. Both OK and Cancel end by invoking CloseWindow, so the view must assign it first.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Cydevex.JukeDoX.Properties;
using Cydevex.Voices.SAPI.UserDictionary;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System.Windows;

namespace Cydevex.JukeDoX.ViewModels
{
    /// <summary>
    /// SAPI辞書編集ダイアログ用のデータコンテキストクラス
    /// </summary>
    class SapiDictionaryEntryViewModel
    {
        public SapiDictionaryEntryViewModel(SAPIDictionaryEditModel model)
        {
            this.Model = model;
            // The inverse of IsNewMode; passing true emits the current value at once, so Title and
            // the lock are correct before any change.
            this.IsWordReadOnly = model.ObserveProperty(m => !m.IsNewMode, true)
                .ToReadOnlyReactiveProperty();
            this.Title = this.IsWordReadOnly.Select(b => b ? "SAPI辞書編集" : "SAPI辞書追加").ToReadOnlyReactiveProperty();
            this.DictionaryLang = model.ObserveProperty(m => m.Language, true).Select(l => l?.DisplayName).ToReadOnlyReactiveProperty();
            this.Word = model.ToReactivePropertyAsSynchronized(m => m.Word).SetValidateNotifyError(s => model.ValidateWord(s));
            this.Reading = model.ToReactivePropertyAsSynchronized(m => m.Reading).SetValidateNotifyError(s => model.ValidateReading(s));
            // Only Reading errors block test playback, and Word errors do not; the async command
            // also stays disabled while DoTestPlay is running.
            this.TestPlay = Reading.ObserveHasErrors.Select(b => !b).ToAsyncReactiveCommand();
            this.TestPlay.Subscribe(DoTestPlay);
            // OK is enabled only while both Word and Reading are free of validation errors.
            this.OK = new[] { this.Word.ObserveHasErrors, this.Reading.ObserveHasErrors }.CombineLatestValuesAreAllFalse().ToReactiveCommand();
            this.OK.Subscribe(DoOK);
            this.Cancel = new ReactiveCommand();
            this.Cancel.Subscribe(DoCancel);
        }

        /// <summary>
        /// Every property, including the commands and CloseWindow, stays null with this
        /// constructor.
        /// </summary>
        public SapiDictionaryEntryViewModel()
        {
            // 空のダイアログ用のデータコンテキスト
        }

        public SAPIDictionaryEditModel Model { get; }

        /// <summary>
        /// Assigned by the view; DoOK and DoCancel call it without a null check.
        /// </summary>
        public Action CloseWindow { get; set; }

        public ReadOnlyReactiveProperty<bool> IsWordReadOnly { get; }

        public ReadOnlyReactiveProperty<string> Title { get; }

        public ReadOnlyReactiveProperty<string> DictionaryLang { get; }

        public ReactiveProperty<string> Word { get; }

        public ReactiveProperty<string> Reading { get; }

        public AsyncReactiveCommand TestPlay { get; }

        public ReactiveCommand OK { get; }

        public ReactiveCommand Cancel { get; }

        private async Task DoTestPlay()
        {
            await this.Model.TestPlay();
        }

        /// <summary>
        /// The window closes even when nothing was saved, for example when the user declines the
        /// overwrite prompt.
        /// </summary>
        private void DoOK()
        {
            TrySave();
            CloseWindow();
        }

        private void DoCancel() => CloseWindow();

        /// <summary>
        /// When IsNeedSave is false, nothing is saved. In edit mode an existing entry is
        /// overwritten silently. In add mode, overwriting requires a Yes from ConfirmOverwrite, and
        /// a No saves nothing.
        /// </summary>
        private void TrySave()
        {
            if (IsWordReadOnly.Value)
            {
                if (Model.IsNeedSave())
                {
                    if (Model.IsOverwriting())
                    {
                        Model.Overwrite();
                    }
                    else
                    {
                        Model.Save();
                    }
                }
            }
            else
            {
                if (Model.IsNeedSave())
                {
                    if (Model.IsOverwriting())
                    {
                        if (ConfirmOverwrite())
                        {
                            Model.Overwrite();
                        }
                    }
                    else
                    {
                        Model.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only for Yes; the texts come from the resource class.
        /// </summary>
        private bool ConfirmOverwrite()
        {
            var caption = ActivationMessageResource.DicOverwriteConfirmCaption;
            return MessageBox.Show(
                ActivationMessageResource.DicOverwriteConfirm,
                caption,
                MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }
    }
}
