using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.EBookOut.DAISY
{
    /// <summary>
    /// Exports a document as a DAISY 2.02 book into a folder.
    /// </summary>
    public interface IDaisyWriter : INotifyPropertyChanged
    {
        /// <summary>
        /// Reports the chapter being written.
        /// </summary>
        Progress<string> Progress { get; }

        bool IsProcessing { get; }

        Task Save(string folder, DocumentFile file, DaisyInfo info);

        /// <summary>
        /// Stops the running Save at the next chapter piece; Save then throws
        /// OperationCanceledException.
        /// </summary>
        void Cancel();
    }
}
