/*
 * Builds the recording panel state from an IRecordingSetting and a VoiceEncoder. The per-chapter
 * flag and the selected codec are two-way synchronized with their setting objects. The codec list
 * comes from the encoder's supported encoders, while the availability flags and bitrate choices
 * are computed once at construction. A bitrate list and its selected value exist only for codecs
 * whose encoding flag is on in encode.Setting. Reset clears both the recording settings and the
 * encoder settings.
 */
namespace Cydevex.JukeDoX.Controls.Setting.ViewModels
{
    using Reactive.Bindings;
    using Reactive.Bindings.Extensions;
    using Cydevex.Audio;
    using Cydevex.JukeDoX.Recording;
    using Cydevex.JukeDoX.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Linq;


    /// <summary>
    /// 録音設定パネルのViewModel
    /// </summary>
    public class RecordingSettingViewModel
    {
        private readonly IRecordingSetting recset;
        private readonly VoiceEncoder encode;

        /// <summary>
        /// 通常コンストラクタ
        /// </summary>
        public RecordingSettingViewModel(IRecordingSetting recset, VoiceEncoder encode)
        {
            this.recset = recset;
            this.encode = encode;

            // Toggling this in the view writes RecordFilePerChapter on recset immediately.
            this.RecordPerChapter = recset.ToReactivePropertyAsSynchronized(s => s.RecordFilePerChapter);

            // Each item pairs the codec's display name with the codec value. The list is
            // materialised here, so it is not rebuilt if the encoder's supported set changes
            // later.
            this.Codecs = encode.SupportedEndcoders().Select(c => new BindingItem<Codec>(c.GetName(), c)).ToList();
            // Bound to encode.Setting.Codec itself rather than to a BindingItem, so selecting a
            // codec writes the setting directly.
            this.SelectedCodec = encode.Setting.ToReactivePropertyAsSynchronized(s=>s.Codec);

            // Observable.Return emits one value and completes, so each flag keeps the availability
            // read here and does not follow later changes on the encoder.
            this.IsMP3Enabled = Observable.Return(encode.IsMP3Available).ToReadOnlyReactiveProperty();
            this.IsAACEnabled = Observable.Return(encode.IsAacAvailable).ToReadOnlyReactiveProperty();
            this.IsWMAEnabled = Observable.Return(encode.IsWmaAvailable).ToReadOnlyReactiveProperty();

            // When MP3EncodingEnabled is false, MP3Bitrates and MP3Bitrate stay null. For example,
            // with only AAC enabled, only the AAC pair is built. The same rule holds for the AAC
            // and WMA blocks below.
            if(encode.Setting.MP3EncodingEnabled)
            {
                // Display text comes from each BitRate's GetDisplayValue, and the order follows
                // the encoder's BitRates entry for MP3.
                this.MP3Bitrates = encode.BitRates[Codec.MP3].Select(c => new BindingItem<BitRate>(c.GetDisplayValue(), c)).ToList();
                this.MP3Bitrate = encode.Setting.ToReactivePropertyAsSynchronized(s=>s.MP3BitRate);
            }

            if (encode.Setting.AACEncodingEnabled)
            {
                this.AACBitrates = encode.BitRates[Codec.AAC].Select(c => new BindingItem<BitRate>(c.GetDisplayValue(), c)).ToList();
                this.AACBitrate = encode.Setting.ToReactivePropertyAsSynchronized(s=>s.AACBitRate);
            }

            if (encode.Setting.WMAEncodingEnabled)
            {
                this.WMABitrates = encode.BitRates[Codec.WMA].Select(c => new BindingItem<BitRate>(c.GetDisplayValue(), c)).ToList();
                this.WMABitrate = encode.Setting.ToReactivePropertyAsSynchronized(s=>s.WMABitRate);
            }

            this.Reset = new ReactiveCommand();
            this.Reset.Subscribe(OnReset);
        }

        [Obsolete]
        public RecordingSettingViewModel()
        {
            this.RecordPerChapter = new ReactiveProperty<bool>(true);

            // Lists every Codec enum value as sample data, regardless of what any encoder
            // supports.
            this.Codecs = Enum.GetValues(typeof(Codec)).OfType<Codec>().Select(c => new BindingItem<Codec>(c.GetName(), c)).ToList();
            // These designer properties start with fixed sample values and have no source to write
            // back to.
            this.SelectedCodec = Observable.Return(Codec.MP3).ToReactiveProperty();

            this.IsMP3Enabled = Observable.Return(true).ToReadOnlyReactiveProperty();
            this.IsAACEnabled = Observable.Return(false).ToReadOnlyReactiveProperty();
            this.IsWMAEnabled = Observable.Return(true).ToReadOnlyReactiveProperty();

            this.MP3Bitrates = new[] { BitRate.BR128, BitRate.BR192 }.Select(c => new BindingItem<BitRate>(c.GetDisplayValue(), c)).ToList();
            this.MP3Bitrate = Observable.Return(BitRate.BR128).ToReactiveProperty();

            this.AACBitrates = new[] { BitRate.BR128, BitRate.BR192 }.Select(c => new BindingItem<BitRate>(c.GetDisplayValue(), c)).ToList();
            this.AACBitrate = Observable.Return(BitRate.BR128).ToReactiveProperty();

            this.WMABitrates = new[] { BitRate.BR128, BitRate.BR192 }.Select(c => new BindingItem<BitRate>(c.GetDisplayValue(), c)).ToList();
            this.WMABitrate = Observable.Return(BitRate.BR128).ToReactiveProperty();

            this.Reset = new ReactiveCommand();
            this.Reset.Subscribe(OnReset);
        }

        /// <summary>
        /// 章ごとに録音ファイルを分けるかどうか
        /// </summary>
        public ReactiveProperty<bool> RecordPerChapter { get; private set; }

        /// <summary>
        /// 表示用エンコーダー情報リスト
        /// </summary>
        public IList<BindingItem<Codec>> Codecs { get; private set; }

        /// <summary>
        /// 選択エンコーダー
        /// </summary>
        public ReactiveProperty<Codec> SelectedCodec { get; private set; }

        public ReadOnlyReactiveProperty<bool> IsMP3Enabled { get; private set; }
        public IList<BindingItem<BitRate>> MP3Bitrates { get; private set; }
        public ReactiveProperty<BitRate> MP3Bitrate { get; private set; }

        public ReadOnlyReactiveProperty<bool> IsAACEnabled { get; private set; }
        public IList<BindingItem<BitRate>> AACBitrates { get; private set; }
        public ReactiveProperty<BitRate> AACBitrate { get; private set; }

        public ReadOnlyReactiveProperty<bool> IsWMAEnabled { get; private set; }
        public IList<BindingItem<BitRate>> WMABitrates { get; private set; }
        public ReactiveProperty<BitRate> WMABitrate { get; private set; }

        /// <summary>
        /// リセットコマンド
        /// </summary>
        public ReactiveCommand Reset { get; }

        /// <summary>
        /// Recording settings are reset before encoder settings; the two calls go to the two
        /// objects passed to the constructor.
        /// </summary>
        private void OnReset()
        {
            this.recset.Reset();
            this.encode.Setting.Reset();
        }

    }

}
