/*
 * Disposable recording job: Start runs it as a Task, Progress streams RecordingProgress values,
 * and Stop ends it.
 */
using System;
using System.Threading.Tasks;

namespace Cydevex.JukeDoX.Recording
{
    public interface IRecorder : IDisposable
    {
        IObservable<RecordingProgress> Progress { get; }

        Task Start();

        void Stop();
    }

}
