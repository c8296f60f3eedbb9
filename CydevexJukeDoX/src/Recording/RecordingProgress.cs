/*
 * Carries a text together with a progress value and a count, set through the constructor and
 * read-only to callers.
 */
using System;

namespace Cydevex.JukeDoX.Recording
{
    public class RecordingProgress
    {
        public RecordingProgress(string text, int progress, int count)
        {
            this.Text = text;
            Progress = progress;
            Count = count;
        }

        public string Text { get; private set; }
        public int Progress { get; private set; }
        public int Count { get; private set; }
    }
}
