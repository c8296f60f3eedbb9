using System.Threading;
using System.Threading.Tasks;
using Cydevex.Audio;

namespace Cydevex.Voices
{
    /// <summary>
    /// Plays test sounds through VoicePlayer; the Task completes when the sound ends. A new Play
    /// stops the one before and completes its Task too.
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
        /// VoicePlayer plays 22050 Hz, 16-bit, mono.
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
