/*
 * Holds the audio export settings as properties that notify on change. Every setter goes through
 * SetField, which raises PropertyChanged only when the value really changes. Reset puts all seven
 * values back to their defaults through those same setters. Whether a compressed codec may be
 * offered is read from the operating system on each access, not stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Cydevex.Audio
{
    /// <summary>
    /// Export options. WAV is always enabled; MP3, WMA and AAC need Media Foundation, so only on
    /// Windows.
    /// </summary>
    [Serializable]
    public class EncodeSetting : IEncodeSetting
    {
        public EncodeSetting()
        {
            // Reset runs before any handler can subscribe, so construction raises no
            // PropertyChanged events even though Reset goes through the setters.
            Reset();
        }

        /// <summary>
        /// True on any Windows NT platform; on every other platform the three compressed formats
        /// report disabled, which leaves WAV.
        /// </summary>
        private static bool HasMediaFoundation => Environment.OSVersion.Platform == PlatformID.Win32NT;

        public bool WaveEncodingEnabled => true;
        public bool MP3EncodingEnabled => HasMediaFoundation;
        public bool WMAEncodingEnabled => HasMediaFoundation;
        public bool AACEncodingEnabled => HasMediaFoundation;

        private int _SamplingRate;
        public int SamplingRate
        {
            get => this._SamplingRate;
            set => SetField(ref this._SamplingRate, value);
        }

        private int _BitDepth;
        public int BitDepth
        {
            get => this._BitDepth;
            set => SetField(ref this._BitDepth, value);
        }

        private int _ChannelCount;
        public int ChannelCount
        {
            get => this._ChannelCount;
            set => SetField(ref this._ChannelCount, value);
        }

        private Codec _Codec;
        public Codec Codec
        {
            get => this._Codec;
            set => SetField(ref this._Codec, value);
        }

        private BitRate _MP3BitRate;
        public BitRate MP3BitRate
        {
            get => this._MP3BitRate;
            set => SetField(ref this._MP3BitRate, value);
        }

        private BitRate _AACBitRate;
        public BitRate AACBitRate
        {
            get => this._AACBitRate;
            set => SetField(ref this._AACBitRate, value);
        }

        private BitRate _WMABitRate;
        public BitRate WMABitRate
        {
            get => this._WMABitRate;
            set => SetField(ref this._WMABitRate, value);
        }

        /// <summary>
        /// The defaults, set through the properties so bindings are notified.
        /// </summary>
        public void Reset()
        {
            this.SamplingRate = 44100;
            this.BitDepth = 16;
            this.ChannelCount = 2;
            this.Codec = Codec.WAV;
            this.MP3BitRate = BitRate.BR128;
            this.AACBitRate = BitRate.BR128;
            this.WMABitRate = BitRate.BR128;
        }

        /// <summary>
        /// The field: target keeps the handler list out of serialization, so a deserialized
        /// instance starts with no subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            // The default comparer compares ints and enums by value, so assigning 44100 to
            // SamplingRate a second time returns false and raises nothing.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            // The name comes from CallerMemberName, so a call from the SamplingRate setter reports
            // "SamplingRate" without passing it.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            return true;
        }
    }
}
