namespace Cydevex.Voices
{
    /// <summary>
    /// 合成結果。WaveBuffer はヘッダなしの PCM (22050 Hz, 16 bit, mono) です。
    /// </summary>
    public class SynthesizedData
    {
        public string OriginalString { get; set; }
        public byte[] WaveBuffer { get; set; }
    }
}
