/*
 * Event data carrying the TextToRead at a new playback position, set once in the constructor.
 */
using System;
using Cydevex.Voices;

namespace Cydevex.JukeDoX.Playback
{
    public class PlaybackPositionChangedEventArgs : EventArgs
    {
        public PlaybackPositionChangedEventArgs(TextToRead ttr)
        {
            this.TextToRead = ttr;
        }

        public TextToRead TextToRead { get; private set; }
    }

}
