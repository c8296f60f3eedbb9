/*
 * Tests how VoiceEncoder saves raw sample buffers as WAV files and merges them. SaveWave gives a
 * .wav extension whatever the path had, MergeAndSave pads a short result up to a minimum length,
 * and a missing input makes it throw without keeping earlier inputs open.
 */
using System.IO;
using Cydevex.Audio;
using NAudio.Wave;
using Xunit;

namespace JukeDoX.Tests
{
    public class VoiceEncoderTest
    {
        [Fact]
        public void SavedWavesMergeAndShortResultIsPaddedToMinimum()
        {
            // The random folder is never created here, so SaveWave has to create it.
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var setting = new EncodeSetting();
            var encoder = new VoiceEncoder(setting);
            // The ".txt" on this path is replaced, as the assertion below checks.
            var a = encoder.SaveWave(new byte[200], Path.Combine(dir, "a.txt"));
            var b = encoder.SaveWave(new byte[100], Path.Combine(dir, "b"));
            Assert.Equal(".wav", Path.GetExtension(a));

            // The merged file takes the extension of the configured codec, so the reader builds
            // the path from setting.Codec.
            encoder.MergeAndSave(new[] { a, b }, Path.Combine(dir, "m"));

            using (var r = new WaveFileReader(Path.Combine(dir, "m" + setting.Codec.GetExtension())))
            {
                // 150 samples, padded to the 1024-sample minimum
                Assert.Equal(1024, r.SampleCount);
            }
        }

        [Fact]
        public void MergeClosesOpenedWavesWhenALaterOneIsMissing()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var encoder = new VoiceEncoder(new EncodeSetting());
            var a = encoder.SaveWave(new byte[200], Path.Combine(dir, "a"));

            // The second input does not exist, so the merge fails only after the first has been
            // opened.
            Assert.Throws<FileNotFoundException>(() => encoder.MergeAndSave(new[] { a, Path.Combine(dir, "b.wav") }, Path.Combine(dir, "m")));

            // No reader is left holding the first file.
            using (new FileStream(a, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        }
    }
}
