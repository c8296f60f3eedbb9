/*
 * Binds two members of an IPlaybackSetting, the table read mode and the read setting context, to a
 * view as two-way reactive properties. It also provides label/value arrays for their selectors and
 * a Reset command that calls the setting's Reset. The parameterless constructor fills only
 * TableReadModes and CurrentTableReadMode, with no setting behind them. In that case setting,
 * ReadSettingContexts, CurrentReadSettingContext and Reset stay null.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.Playback;
using System;

namespace Cydevex.JukeDoX.ViewModels
{
    class ReadingSettingViewModel
    {
        private readonly IPlaybackSetting setting;

        public BindingItem<TableReadMode>[] TableReadModes { get; }
        public BindingItem<ReadSettingContext>[] ReadSettingContexts { get; }


        public ReactiveProperty<TableReadMode> CurrentTableReadMode
        {
            get;
        }

        public ReactiveProperty<ReadSettingContext> CurrentReadSettingContext
        {
            get;
        }

        public ReactiveCommand Reset
        {
            get;
        }



        public ReadingSettingViewModel(IPlaybackSetting setting)
        {
            this.setting = setting;

            // The Japanese labels pair with Horizontal and Vertical, in that order.
            this.TableReadModes = new[]
            {
             new BindingItem<TableReadMode>("横優先", TableReadMode.Horizontal),
                       new BindingItem<TableReadMode>("縦優先", TableReadMode.Vertical),
            };

            // The labels pair with FromFileStart and FromChapterStart, in that order.
            this.ReadSettingContexts = new[]
          {
             new BindingItem<ReadSettingContext>("ファイルの最初から", ReadSettingContext.FromFileStart),
                       new BindingItem<ReadSettingContext>("チャプターの最初から", ReadSettingContext.FromChapterStart),
            };


            // No ReactivePropertyMode is passed, so the library's default mode applies.
            this.CurrentTableReadMode = this.setting.ToReactivePropertyAsSynchronized(s => s.TableReadMode);

            this.CurrentReadSettingContext = this.setting.ToReactivePropertyAsSynchronized(s => s.ReadSettingContext);





            this.Reset = new ReactiveCommand();
            this.Reset.Subscribe(OnReset);

        }




        public ReadingSettingViewModel()
        {


            this.TableReadModes = new[]
            {
             new BindingItem<TableReadMode>("横優先", TableReadMode.Horizontal),
             new BindingItem<TableReadMode>("縦優先", TableReadMode.Vertical),
            };




            // A standalone property that starts at the enum's default value and is not
            // synchronized with any setting.
            this.CurrentTableReadMode = new ReactiveProperty<TableReadMode>();

        }

        private void OnReset()
        {
            // Uses the setting given to the constructor that takes an IPlaybackSetting.
            setting.Reset();
        }
    }
}
