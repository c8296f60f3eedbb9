/*
 * Exposes the FineSpeech voice settings of a VoiceControl to a settings panel as two-way bound
 * reactive properties, along with the list of available voices and a reset command. Each property
 * is built with ToReactivePropertyAsSynchronized against vc.Setting. A value written from the view
 * goes straight into the setting object, and change notifications from the setting flow back to
 * the view. The parameterless constructor only fills some properties with sample values for the
 * designer.
 */
namespace Cydevex.JukeDoX.Controls.Setting.ViewModels
{
    using System;
    using Reactive.Bindings;

    using Cydevex.JukeDoX.Voices;
    using Cydevex.Voices.FineSpeech.Wrapper;
    using System.Collections.Generic;
    using Cydevex.Voices.FineSpeech;
    using Reactive.Bindings.Extensions;

    /// <summary>
    /// FineSpeech設定パネルのViewModel
    /// </summary>
    public class FineSpeechSettingViewModel
    {
        /// <summary>
        /// Kept so that OnReset can reach the setting object after construction.
        /// </summary>
        private readonly VoiceControl voice;

        public FineSpeechSettingViewModel(VoiceControl vc)
        {
            this.voice = vc;

            // Each synchronized property writes back to the matching FS member of vc.Setting on
            // every change, so this class has no separate save or apply step.
            this.Speed = vc.Setting.ToReactivePropertyAsSynchronized(s => s.FSSpeed);
            this.Pitch = vc.Setting.ToReactivePropertyAsSynchronized(s => s.FSPitch);
            this.Intonation = vc.Setting.ToReactivePropertyAsSynchronized(s => s.FSIntonation);
            this.Volume = vc.Setting.ToReactivePropertyAsSynchronized(s => s.FSVolume);
            this.Tone = vc.Setting.ToReactivePropertyAsSynchronized(s => s.FSTone);

            // Reads the field assigned above, so that assignment must stay before this line. This
            // is a plain list captured once, not a reactive property.
            this.Voices = voice.FineSpeech.Voices;
            this.Kind = vc.Setting.ToReactivePropertyAsSynchronized(s => s.FSKind);
            // The setting holds a LangPrameterSign value, while the check box needs a bool. Only
            // SIGN_ON maps to true, and unchecking writes SIGN_OFF, so any other stored value shows
            // as unchecked.
            this.ReadSign = vc.Setting.ToReactivePropertyAsSynchronized(s => s.FSLangSign
                , p=>p==LangPrameterSign.ATTS_D_MODE_SIGN_ON
                , b=>b ? LangPrameterSign.ATTS_D_MODE_SIGN_ON : LangPrameterSign.ATTS_D_MODE_SIGN_OFF
                );
                        
            this.Reset = new ReactiveCommand();
            // ResetFineSpeech changes vc.Setting directly; the panel follows only through the
            // synchronized properties, as far as the setting raises change notifications.
            this.Reset.Subscribe(OnReset);
        }

        /// <summary>
        /// デザイナ用
        /// </summary>
        [Obsolete("デザイナ用")]
        public FineSpeechSettingViewModel()
        {
            // Tone, Voices and Reset are not assigned in this constructor and stay null.
            this.Speed = new ReactiveProperty<int>(5);
            this.Pitch = new ReactiveProperty<int>(3);
            this.Volume = new ReactiveProperty<int>(5);
            this.Intonation = new ReactiveProperty<int>(2);
            this.Kind = new ReactiveProperty<string>("ゆき");
            this.ReadSign = new ReactiveProperty<bool>();
        }

        public ReactiveProperty<int> Speed { get; private set; }
        public ReactiveProperty<int> Pitch { get; private set; }
        public ReactiveProperty<int> Volume { get; private set; }
        public ReactiveProperty<int> Intonation { get; private set; }
        public ReactiveProperty<int> Tone { get; private set; }
        public IList<FineSpeechVoice> Voices { get; private set; }
        public ReactiveProperty<string> Kind { get; private set; }
        public ReactiveProperty<bool> ReadSign { get; private set; }

        public ReactiveCommand Reset { get; }

        private void OnReset()
        {
            this.voice.Setting.ResetFineSpeech();
        }

    }
}
