/*
 * Backs the top settings panel. Two radio-style flags choose the default voice engine stored in
 * the VoiceSetting of AllSetting. Commands reset every setting after a confirmation box, open the
 * voice dictionary manager and open the help. Both engine flags are synchronized with the same
 * DefaultEngine value, so a change made through one is seen by the other via the setting.
 */
namespace Cydevex.JukeDoX.Controls.Setting.ViewModels
{
    using System;
    using Reactive.Bindings;
    using Cydevex.JukeDoX.Dialog;
    using Cydevex.JukeDoX.Voices;
    using Reactive.Bindings.Extensions;
    using System.Windows;

    /// <summary>
    /// 各種設定値を表示するViewのViewModel
    /// </summary>
    class SettingPanelViewModel
    {
        private readonly AllSetting all;
        private readonly IVoiceDictionaryService dic;
        private readonly Cydevex.JukeDoX.Voices.VoiceSetting voicesetting;
        private readonly IAppDialogService appd;

        /// <summary>
        /// 通常コンストラクタ
        /// </summary>
        public SettingPanelViewModel(AllSetting all, IVoiceDictionaryService dic, IAppDialogService appd)
        {
            this.all = all;
            this.dic = dic;
            this.appd = appd;

            this.voicesetting = all.VoiceSetting;

            // Checking FineSpeech writes FineSpeech and unchecking it writes SAPI; the SAPI flag
            // below is the mirror image. For example, with DefaultEngine at FineSpeech, checking
            // SAPI writes SAPI, after which IsFineSpeechSelected reads false. Any DefaultEngine
            // value other than these two shows both flags as unchecked.
            this.IsFineSpeechSelected = voicesetting.ToReactivePropertyAsSynchronized(s => s.DefaultEngine, v => v == VoiceEngine.FineSpeech, b => b ? VoiceEngine.FineSpeech : VoiceEngine.SAPI);
            this.IsSAPISelected = voicesetting.ToReactivePropertyAsSynchronized(s => s.DefaultEngine, v => v == VoiceEngine.SAPI, b => b ? VoiceEngine.SAPI : VoiceEngine.FineSpeech);

            this.ResetSetting = new ReactiveCommand();
            this.ResetSetting.Subscribe(OnResetSetting);

            this.OpenDictionaryDialog = new ReactiveCommand();
            // Uses the constructor parameter, which is the same object stored in the dic field.
            this.OpenDictionaryDialog.Subscribe(() => dic.ShowManager());

            this.OpenManual = new ReactiveCommand();
            this.OpenManual.Subscribe(() => appd.ShowHelp());
        }

        /// <summary>
        /// デザイナ用
        /// </summary>
        [Obsolete("デザイナ用")]
        public SettingPanelViewModel()
        {

        }

        /// <summary>
        /// FineSpeechを選択状態／非選択状態を切り替えます。
        /// </summary>
        public ReactiveProperty<bool> IsFineSpeechSelected { get; private set; }
        /// <summary>
        /// SAPIを選択状態／非選択状態を切り替えます。
        /// </summary>
        public ReactiveProperty<bool> IsSAPISelected { get; private set; }

        /// <summary>
        /// すべての設定をデフォルトに戻します。
        /// </summary>
        public ReactiveCommand ResetSetting { get; private set; }

        /// <summary>
        /// 辞書設定Dialogを開きます。
        /// </summary>
        public ReactiveCommand OpenDictionaryDialog  { get; private set;}
        /// <summary>
        /// マニュアルを開く
        /// </summary>
        public ReactiveCommand OpenManual { get; private set; }

        private void OnResetSetting()
        {
            // The reset runs only when the user answers OK. Cancel, or closing the box, leaves
            // every setting untouched.
            if (MessageBox.Show("すべての設定を初期状態に戻します。\r\nよろしいですか？", "設定初期化確認", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                all.Reset();
            }
        }
    }

}
