/*
 * Holds the speech settings for two engines, FineSpeech and SAPI5, plus which engine is the
 * default, as a serializable, cloneable object that notifies listeners of changes. Every property
 * setter goes through SetField, which stores the value and raises PropertyChanged only when the
 * value differs from the current one. The constructor writes the backing fields directly and
 * raises no events. Reset, ResetFineSpeech and ResetSAPI assign through the properties, so
 * listeners are told about each value that actually changes. Clone gives a shallow copy with no
 * subscribers attached.
 */
using Cydevex.Voices.MS;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Cydevex.JukeDoX.Voices
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Cydevex.Voices;
    using Cydevex.Voices.FineSpeech;
    using Cydevex.Voices.FineSpeech.Wrapper;

    /// <summary>
    /// Serialization covers the fields. The event's backing field is excluded through NonSerialized
    /// below, so subscribers are not written out with the settings.
    /// </summary>
    [Serializable]
    public class VoiceSetting : IFSSetting, IVoiceSetting, ICloneable, INotifyPropertyChanged, IMSVoiceSetting
    {
        // 両方のエンジンで共通
        private VoiceEngine _DefaultEngine;

        // FineSpeech
        private string _FSKind = "ゆき";
        /// <summary>
        /// Default taken from DefaultParams, as in the constructor, Reset and ResetFineSpeech, so a
        /// change to those DefaultParams members moves every one of these defaults together.
        /// </summary>
        private LangPrameterNumeric _FSLangNumelic = DefaultParams.LangNumelic;
        private LangPrameterSign _FSLangSign = DefaultParams.LangSign;
        private LangPrameterParse _FSLangParse;
        private LangPrameterTextCommand _FSLangTextCommand = DefaultParams.LangTextCommand;
        private LangPrameterOutCharWidth _FSLangCharWidth = DefaultParams.LangCharWiwdth;
        private int _FSSpeed = 5;
        private int _FSPitch = 3;
        private int _FSVolume = 7;
        private int _FSIntonation = 3;
        private int _FSTone;
        /// <summary>
        /// The obsolete fields have no initializer and are not set by the constructor or any reset
        /// method, so they stay 0 unless their obsolete properties are assigned. Clone still copies
        /// them.
        /// </summary>
        [Obsolete]
        private int _FSEmphasis;
        [Obsolete]
        private int _FSWaveMakeRatio;
        private int _FSSpeedRate = 5;

        // SAPI5
        private string _SAPIName = "Microsoft Haruka Desktop";
        /// <summary>
        /// 10 is the top of the -10 to +10 range given on SAPISpeed. None of the setters here
        /// checks any of these ranges.
        /// </summary>
        private int _SAPISpeed = 10;
        private int _SAPIVolume = 75;
        private int _SAPIPitch = 3;

        /// <summary>
        /// Field initializers run before this body with the same values. _FSLangParse has no
        /// initializer and gets ATTS_D_SPL_AUTO only here. These values must match Reset,
        /// ResetFineSpeech and ResetSAPI.
        /// </summary>
        public VoiceSetting()
        {
            // Direct field writes raise no PropertyChanged, and no subscriber can be attached
            // before construction completes.
            this._DefaultEngine = VoiceEngine.FineSpeech;

            this._FSKind = "ゆき";
            this._FSLangNumelic = DefaultParams.LangNumelic;
            this._FSLangSign = DefaultParams.LangSign;
            this._FSLangParse = LangPrameterParse.ATTS_D_SPL_AUTO;
            this._FSLangTextCommand = DefaultParams.LangTextCommand;
            this._FSLangCharWidth = DefaultParams.LangCharWiwdth;
            this._FSSpeed = 5;
            this._FSPitch = 3;
            this._FSVolume = 7;
            this._FSIntonation = 3;
            this._FSTone = 0;
            this._FSSpeedRate = 5;

            this._SAPIName = "Microsoft Haruka Desktop";
            this._SAPISpeed = 10;
            this._SAPIVolume = 75;
            this._SAPIPitch = 3;
        }

        // synth engine

        public VoiceEngine DefaultEngine
        {
            get => _DefaultEngine;
            // Every setter follows this pattern, so assigning the current value is a no-op that
            // raises no event.
            set => this.SetField(ref this._DefaultEngine, value);
        }

        // FineSpeech

        /// <summary>
        /// FineSpeechの音声キーを取得、設定します
        /// </summary>
        public string FSKind
        {
            get => this._FSKind;
            // Strings compare by value in SetField, so assigning an equal but separate string
            // instance raises no event.
            set => this.SetField(ref this._FSKind, value);
        }

        /// <summary>
        /// FineSpeechの数字パースの設定を取得、設定します
        /// </summary>
        public LangPrameterNumeric FSLangNumelic
        {
            get => this._FSLangNumelic;
            set => this.SetField(ref this._FSLangNumelic, value);
        }

        /// <summary>
        /// FineSpeechのサインのパースの設定を取得、設定します
        /// </summary>
        public LangPrameterSign FSLangSign
        {
            get => this._FSLangSign;
            set => this.SetField(ref this._FSLangSign, value);
        }

        /// <summary>
        /// FineSpeechの強制的に読みに変換するパースの設定を取得、設定します
        /// </summary>
        public LangPrameterParse FSLangParse
        {
            get => this._FSLangParse;
            set => this.SetField(ref this._FSLangParse, value);
        }

        /// <summary>
        /// FineSpeechのタグパースの設定を取得、設定します
        /// </summary>
        public LangPrameterTextCommand FSLangTextCommand
        {
            get => this._FSLangTextCommand;
            set => this.SetField(ref this._FSLangTextCommand, value);
        }

        /// <summary>
        /// FineSpeechの全角文字パースの設定を取得、設定します
        /// </summary>
        public LangPrameterOutCharWidth FSLangCharWidth
        {
            get => this._FSLangCharWidth;
            set => this.SetField(ref this._FSLangCharWidth, value);
        }

        /// <summary>
        /// FineSpeechの音声の話速度を 1～9 の間で取得、設定します
        /// </summary>
        public int FSSpeed
        {
            get => this._FSSpeed;
            // Any int is stored as given. The 1 to 9 range in the doc comment is not checked here,
            // so out-of-range values are kept.
            set => this.SetField(ref this._FSSpeed, value);
        }

        /// <summary>
        /// FineSpeechの音声の音程を 1～9 の間で取得、設定します
        /// </summary>
        public int FSPitch
        {
            get => this._FSPitch;
            set => this.SetField(ref this._FSPitch, value);
        }

        /// <summary>
        /// FineSpeechの音声の音量を 1～9 の間で取得、設定します
        /// </summary>
        public int FSVolume
        {
            get => this._FSVolume;
            set => this.SetField(ref this._FSVolume, value);
        }

        /// <summary>
        /// FineSpeechの音声の抑揚を 1～9 の間で取得、設定します
        /// </summary>
        public int FSIntonation
        {
            get => this._FSIntonation;
            set => this.SetField(ref this._FSIntonation, value);
        }

        /// <summary>
        /// FineSpeechの音声の声色を 0～9 の間で取得、設定します
        /// </summary>
        public int FSTone
        {
            get => this._FSTone;
            set => this.SetField(ref this._FSTone, value);
        }

        /// <summary>
        /// (不推奨) FineSpeechの音声の強調を 1～9 の間で取得、設定します
        /// この設定は 1 にすることを推奨します。
        /// </summary>
        [Obsolete]
        public int FSEmphasis
        {
            get => this._FSEmphasis;
            // Still raises PropertyChanged under the name FSEmphasis, through CallerMemberName in
            // SetField.
            set => this.SetField(ref this._FSEmphasis, value);
        }

        /// <summary>
        /// (非推奨) FineSpeech の顔文字の再生速度比を 1～9 の間で取得、設定します
        /// この設定は 9 にすることを強くオススメします。
        /// </summary>
        [Obsolete]
        public int FSWaveMakeRatio
        {
            get => this._FSWaveMakeRatio;
            set => this.SetField(ref this._FSWaveMakeRatio, value);
        }

        /// <summary>
        /// FineSpeechの音声の生地を 1～9 の間で取得、設定します
        /// </summary>
        public int FSSpeedRate
        {
            get => this._FSSpeedRate;
            set => this.SetField(ref this._FSSpeedRate, value);
        }

        // SAPI5

        /// <summary>
        /// SAPI5の音声名を取得、設定します
        /// </summary>
        public string SAPIName
        {
            get => this._SAPIName;
            set => this.SetField(ref this._SAPIName, value);
        }

        /// <summary>
        /// SAPI5の話速を -10～+10 の間で取得、設定します
        /// </summary>
        public int SAPISpeed
        {
            get => this._SAPISpeed;
            set => this.SetField(ref this._SAPISpeed, value);
        }

        /// <summary>
        /// SAPI5の音量を 1～100 の間で取得、設定します
        /// </summary>
        public int SAPIVolume
        {
            get => this._SAPIVolume;
            set => this.SetField(ref this._SAPIVolume, value);
        }

        /// <summary>
        /// SAPI5の声域を 1～5 の間で取得、設定します
        /// </summary>
        public int SAPIPitch
        {
            get => this._SAPIPitch;
            set => this.SetField(ref this._SAPIPitch, value);
        }

        public VoiceSetting CloneEx()
        {
            // MemberwiseClone keeps the runtime type, so the cast succeeds for this class and for
            // any subclass.
            return this.Clone() as VoiceSetting;
        }

        public object Clone()
        {
            // Field-by-field copy. Reference-type fields point to the same objects as in the
            // original.
            var clone = (VoiceSetting)this.MemberwiseClone();
            // Without this, the clone would share the original's invocation list, and changes made
            // on the clone would call the original's subscribers.
            clone.PropertyChanged = null;
            return clone;
        }

        public void Reset()
        {
            // Assigning through the properties raises PropertyChanged only for values that differ
            // from their defaults. For example, if only FSSpeed is 8, Reset raises a single
            // FSSpeed event. The obsolete fields are left as they are.
            this.DefaultEngine = VoiceEngine.FineSpeech;

            this.FSKind = "ゆき";
            this.FSLangNumelic = DefaultParams.LangNumelic;
            this.FSLangSign = DefaultParams.LangSign;
            this.FSLangParse = LangPrameterParse.ATTS_D_SPL_AUTO;
            this.FSLangTextCommand = DefaultParams.LangTextCommand;
            this.FSLangCharWidth = DefaultParams.LangCharWiwdth;
            this.FSSpeed = 5;
            this.FSPitch = 3;
            this.FSVolume = 7;
            this.FSIntonation = 3;
            this.FSTone = 0;
            this.FSSpeedRate = 5;

            this.SAPIName = "Microsoft Haruka Desktop";
            this.SAPISpeed = 10;
            this.SAPIVolume = 75;
            this.SAPIPitch = 3;
        }

        public void ResetFineSpeech()
        {
            // Leaves DefaultEngine, the SAPI values and the obsolete FineSpeech fields unchanged.
            this.FSKind = "ゆき";
            this.FSLangNumelic = DefaultParams.LangNumelic;
            this.FSLangSign = DefaultParams.LangSign;
            this.FSLangParse = LangPrameterParse.ATTS_D_SPL_AUTO;
            this.FSLangTextCommand = DefaultParams.LangTextCommand;
            this.FSLangCharWidth = DefaultParams.LangCharWiwdth;
            this.FSSpeed = 5;
            this.FSPitch = 3;
            this.FSVolume = 7;
            this.FSIntonation = 3;
            this.FSTone = 0;
            this.FSSpeedRate = 5;

        }

        public void ResetSAPI()
        {
            // Resets only the four SAPI5 values. DefaultEngine and all FineSpeech settings are
            // kept.
            this.SAPIName = "Microsoft Haruka Desktop";
            this.SAPISpeed = 10;
            this.SAPIVolume = 75;
            this.SAPIPitch = 3;
        }

        /// <summary>
        /// NonSerialized on the backing field keeps subscribers out of serialized data, so a
        /// deserialized instance starts with no handlers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 各要素の自動通知の実装
        /// </summary>
        /// <typeparam name="T">プロパティの型</typeparam>
        /// <param name="field">フィールド</param>
        /// <param name="value">値</param>
        /// <param name="name">プロパティ名</param>
        /// <returns>変更されたか否か</returns>
        [SuppressMessage("ReSharper", "OptionalParameterHierarchyMismatch")]
        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            // EqualityComparer<T>.Default uses IEquatable<T> when T implements it and Equals
            // otherwise. Null equals null, so assigning null over null returns false.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            // The field is written before the event is raised, so handlers that read the property
            // see the new value. name comes from CallerMemberName, for example FSPitch when called
            // from that setter.
            field = value;
            this.RaisePropertyChanged(name);
            return true;
        }

        /// <summary>
        /// プロパティの変更を通知
        /// </summary>
        /// <param name="name">プロパティ名</param>
        [SuppressMessage("ReSharper", "OptionalParameterHierarchyMismatch")]
        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            // With no subscribers, nothing is invoked. Both this method and SetField are virtual,
            // so a subclass override changes notification for every property at once.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
