/*
 * Playback states reported by IPlaybackService.PlaybackState, with Unloaded alongside Playing,
 * Pause and Stop.
 */
namespace Cydevex.JukeDoX.Playback
{
    public enum PlaybackState
    {
        Unloaded,
        Playing,
        Pause,
        Stop
    }
}
