/*
 * Exposes a ReaderSetting to a settings panel as two-way reactive properties. Each property
 * mirrors one member of the setting: edits from the view are written into the setting, and changes
 * the setting reports flow back to the view. Two label/value arrays supply the choices for the
 * EPUB and Aozora ruby mode selectors. Reset calls ReaderSetting.Reset. The parameterless
 * constructor does the same wiring against a ReaderSetting it creates itself.
 */
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Documents.EPUB;
using Cydevex.JukeDoX.Documents.Texts.Text;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;

namespace Cydevex.JukeDoX.ViewModels
{
    class ReaderSettingPanelViewModel
    {
        /// <summary>
        /// The instance passed in is used as is: the bound properties write into it, and OnReset
        /// changes it in place.
        /// </summary>
        private readonly ReaderSetting setting;

        /// <summary>
        /// Each item pairs a Japanese display label with an enum value. The three entries are
        /// Nothing, KanjiFirst and ReadingFirst, in that order.
        /// </summary>
        public BindingItem<EPUB3RubyMode>[] EPUB3RubyModes { get; }
        /// <summary>
        /// Offers the same three choices in the same order as EPUB3RubyModes, but for the
        /// TextAozoraRubyMode enum.
        /// </summary>
        public BindingItem<TextAozoraRubyMode>[] TextAozoraRubyModes { get; }

        public ReactiveProperty<bool> AutoRegisterRuby
        {
            get;
        }
        public ReactiveProperty<bool> DocxReplaceRuby
        {
            get;
        }

        public ReactiveProperty<bool> XlsxReplaceRuby
        {
            get;
        }
        public ReactiveProperty<bool> PdfOutlineMode
        {
            get;
        }
        public ReactiveProperty<EPUB3RubyMode> EpubRubyMode
        {
            get;
        }
        public ReactiveProperty<TextAozoraRubyMode> AozoraRubyMode
        {
            get;
        }

        /// <summary>
        /// Created with no can-execute source, so it is always enabled, and it runs OnReset on each
        /// execution.
        /// </summary>
        public ReactiveCommand Reset
        {
            get;
        }












        public ReaderSettingPanelViewModel(ReaderSetting setting)
        {

            this.setting = setting;

            this.EPUB3RubyModes = new[]
            {
                    new BindingItem<EPUB3RubyMode>("何もしない", EPUB3RubyMode.Nothing),
                    new BindingItem<EPUB3RubyMode>("書き優先", EPUB3RubyMode.KanjiFirst),
                    new BindingItem<EPUB3RubyMode>("読み優先", EPUB3RubyMode.ReadingFirst),
            };

            this.TextAozoraRubyModes = new[]
               {
                    new BindingItem<TextAozoraRubyMode>("何もしない", TextAozoraRubyMode.Nothing),
                    new BindingItem<TextAozoraRubyMode>("書き優先", TextAozoraRubyMode.KanjiFirst),
                    new BindingItem<TextAozoraRubyMode>("読み優先", TextAozoraRubyMode.ReadingFirst)
                };



            // ToReactivePropertyAsSynchronized keeps this property and setting.AutoRegisterRuby in
            // step in both directions. DistinctUntilChanged drops a repeated equal value, and
            // RaiseLatestValueOnSubscribe gives a new subscriber the current value at once.
            this.AutoRegisterRuby = setting
              .ToReactivePropertyAsSynchronized(s => s.AutoRegisterRuby, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

            this.DocxReplaceRuby = setting
            .ToReactivePropertyAsSynchronized(s => s.DocxReplaceRuby, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

            this.XlsxReplaceRuby = setting
            .ToReactivePropertyAsSynchronized(s => s.XlsxReplaceRuby, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);



            this.PdfOutlineMode = setting
                .ToReactivePropertyAsSynchronized(s => s.PdfOutlineMode, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

            // The names differ from the setting's members: EpubRubyMode is bound to EPUB3RubyMode,
            // and AozoraRubyMode to TextAozoraRubyMode.
            this.EpubRubyMode = setting
                .ToReactivePropertyAsSynchronized(s => s.EPUB3RubyMode, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

            this.AozoraRubyMode = setting
              .ToReactivePropertyAsSynchronized(s => s.TextAozoraRubyMode, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);


            this.Reset = new ReactiveCommand();
            this.Reset.Subscribe(OnReset);

        }


        public ReaderSettingPanelViewModel()
        {
            // The setting is created here, so this instance edits no ReaderSetting passed in from
            // outside.
            this.setting = new ReaderSetting();

            this.EPUB3RubyModes = new[]
            {
                    new BindingItem<EPUB3RubyMode>("何もしない", EPUB3RubyMode.Nothing),
                    new BindingItem<EPUB3RubyMode>("書き優先", EPUB3RubyMode.KanjiFirst),
                    new BindingItem<EPUB3RubyMode>("読み優先", EPUB3RubyMode.ReadingFirst),
            };

            this.TextAozoraRubyModes = new[]
               {
                    new BindingItem<TextAozoraRubyMode>("何もしない", TextAozoraRubyMode.Nothing),
                    new BindingItem<TextAozoraRubyMode>("書き優先", TextAozoraRubyMode.KanjiFirst),
                    new BindingItem<TextAozoraRubyMode>("読み優先", TextAozoraRubyMode.ReadingFirst)
                };



            // These bindings match the other constructor line for line, so a change to one must be
            // made in both.
            this.AutoRegisterRuby = setting
              .ToReactivePropertyAsSynchronized(s => s.AutoRegisterRuby, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

            this.DocxReplaceRuby = setting
            .ToReactivePropertyAsSynchronized(s => s.DocxReplaceRuby, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

            this.XlsxReplaceRuby = setting
            .ToReactivePropertyAsSynchronized(s => s.XlsxReplaceRuby, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);



            this.PdfOutlineMode = setting
                .ToReactivePropertyAsSynchronized(s => s.PdfOutlineMode, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

            this.EpubRubyMode = setting
                .ToReactivePropertyAsSynchronized(s => s.EPUB3RubyMode, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

            this.AozoraRubyMode = setting
              .ToReactivePropertyAsSynchronized(s => s.TextAozoraRubyMode, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);


            this.Reset = new ReactiveCommand();
            this.Reset.Subscribe(OnReset);

        }

        private void OnReset()
        {
            // The bound properties follow the reset only for the members whose changes
            // ReaderSetting reports through property-change notifications.
            setting.Reset();
        }
    }
}
