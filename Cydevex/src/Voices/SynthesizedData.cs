namespace Cydevex.Voices
{
    /// <summary>
    /// A synthesis result. WaveBuffer is headerless PCM (22050 Hz, 16-bit, mono).
    /// </summary>
    public class SynthesizedData
    {
        public string OriginalString { get; set; }
        public byte[] WaveBuffer { get; set; }
    }
}
