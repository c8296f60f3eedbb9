using System.Threading;
using System.Threading.Tasks;
using Cydevex.Audio;

namespace Cydevex.Voices
{
    /// <summary>
    /// 試聴用プレーヤー。VoicePlayer で再生し、音が終わると Task が完了します。
    /// 新しい再生は前の再生を止め、その Task も完了させます。
    /// </summary>
    public class TestPlayer
    {
        private readonly VoicePlayer player = new VoicePlayer();
        private TaskCompletionSource<bool> playing;

        public TestPlayer()
        {
            player.AudioEnded += (s, e) => playing?.TrySetResult(true);
        }

        /// <summary>
        /// VoicePlayer は 22050 Hz, 16 bit, mono で再生します。
        /// </summary>
        public Task Play(byte[] pcm, int sampleRate, int bitsPerSample)
        {
            var done = new TaskCompletionSource<bool>();
            Interlocked.Exchange(ref playing, done)?.TrySetResult(true);
            player.Play(pcm);
            return done.Task;
        }
    }
}
