/*
 * Carries one flag with a position-change event: true when the finer-grained position should start
 * from its end rather than its start.
 */
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;
using System;

namespace Cydevex.JukeDoX.Playback
{
    internal class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(bool subItemToEnd)
        {
            this.IsShouldMoveToEnd = subItemToEnd;
        }
        public bool IsShouldMoveToEnd { get; }
    }
}
