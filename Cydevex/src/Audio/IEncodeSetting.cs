/*
 * Bit rate choices in bits per second, the codec choice, and a settings contract that raises
 * PropertyChanged; its four encoding-enabled flags are read-only while format, codec and per-codec
 * bit rates can be set.
 */
using System.ComponentModel;

namespace Cydevex.Audio
{
    /// <summary>
    /// Member values are bits per second, e.g. BR128 is 128_000; WMAEncoder matches encoder rates
    /// against these values.
    /// </summary>
    public enum BitRate
    {
        BR64 = 64_000,
        BR96 = 96_000,
        BR128 = 128_000,
        BR160 = 160_000,
        BR192 = 192_000,
        BR256 = 256_000,
        BR320 = 320_000
    }
    public enum Codec
    {
        WAV,MP3,WMA,AAC
    }
    public interface IEncodeSetting: INotifyPropertyChanged
    {
        bool WaveEncodingEnabled { get; } 
       bool MP3EncodingEnabled { get; }
        bool WMAEncodingEnabled { get; }
        bool AACEncodingEnabled { get; }
        int SamplingRate { get; set; }
        int BitDepth { get; set; }
        int ChannelCount { get; set; }
        Codec Codec { get; set; }
         BitRate MP3BitRate { get; set; }
         BitRate AACBitRate { get; set; }
         BitRate WMABitRate { get; set; }
         void Reset();
    }
}
