/*
 * Presents SAPI voice settings from an IVoiceService as two-way bound reactive properties, along
 * with the list of installed voices and a reset command. Before binding, the constructor corrects
 * the stored voice name so the voice picker starts on an entry that exists. Each property is then
 * synchronized with voice.Setting, so edits from the view are written to it at once.
 */
namespace Cydevex.JukeDoX.Controls.Setting.ViewModels
{
    using Reactive.Bindings;
    using Reactive.Bindings.Extensions;
    using Cydevex.JukeDoX.Voices;
    using Cydevex.Voices.MS;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows.Controls;

    /// <summary>
    /// SAPI設定パネルのViewModel
    /// </summary>
    public class SAPISettingViewModel
    {
        private readonly Cydevex.Voices.MS.MSVoiceControl voice;

        /// <summary>
        /// 通常コンストラクタ
        /// </summary>
        public SAPISettingViewModel(Cydevex.JukeDoX.Voices.IVoiceService vc)
        {
            // Only the SAPI control of the service is kept; nothing else from the service is used
            // after construction.
            voice = vc.SAPI;
            this.Voices = voice.Voices;


            // If the saved name is not among the voices, it is replaced with the first voice's
            // IDName, or with null when the list is empty. For example, a saved name that is no
            // longer listed falls back to the first entry. This runs before Kind is created, so
            // Kind starts from the corrected value.
            if (!voice.Voices.Contains(voice.Setting.SAPIName))
            {
                voice.Setting.SAPIName = voice.Voices.FirstOrDefault()?.IDName;
            }
            this.Kind = voice.Setting.ToReactivePropertyAsSynchronized(s => s.SAPIName);
            this.Speed = voice.Setting.ToReactivePropertyAsSynchronized(s => s.SAPISpeed);
            this.Pitch = voice.Setting.ToReactivePropertyAsSynchronized(s => s.SAPIPitch);
            this.Volume = voice.Setting.ToReactivePropertyAsSynchronized(s => s.SAPIVolume);

            this.Reset = new ReactiveCommand();
            this.Reset.Subscribe(OnReset);
        }

        /// <summary>
        /// デザイナ用
        /// </summary>
        [Obsolete("デザイナ用")]
        public SAPISettingViewModel()
        {
            // Voices and Reset stay null in this constructor.
            this.Kind = new ReactiveProperty<string>("SAPI");
            this.Speed = new ReactiveProperty<int>(10);
            this.Volume = new ReactiveProperty<int>(75);
            this.Pitch = new ReactiveProperty<int>(3);
        }

        /// <summary>
        /// 利用可能な音声定義リスト
        /// </summary>
        public System.Collections.Generic.IList<Cydevex.Voices.MS.IMSVoice> Voices { get; private set; }
        /// <summary>
        /// 音声の種類
        /// </summary>
        public ReactiveProperty<string> Kind { get; private set; }

        /// <summary>
        /// 読み上げスピード
        /// </summary>
        public ReactiveProperty<int> Speed { get; private set; }
        /// <summary>
        /// 読み上げ時の音量
        /// </summary>
        public ReactiveProperty<int> Volume { get; private set; }
        /// <summary>
        /// 読み上げの高さ
        /// </summary>
        public ReactiveProperty<int> Pitch { get; private set; }

        /// <summary>
        /// 初期化コマンド
        /// </summary>
        public ReactiveCommand Reset { get; }

        /// <summary>
        /// ResetSAPI changes the setting object, and the bound properties follow it through the
        /// synchronization set up in the constructor.
        /// </summary>
        private void OnReset()
        {
            this.voice.Setting.ResetSAPI();
        }

    }

}
