/*
 * Runs a DAISY export: creates the folder, has the document write back its pending state, then on
 * a worker thread walks the chapters in order. For each chapter it reports progress, has the
 * package create the chapter's XHTML and SMIL documents, and passes them with the NCC to the
 * chapter writer; the package is saved after the last chapter. IsProcessing is true for the whole
 * run and is cleared in a finally block, even when the run fails or is cancelled. Cancel signals
 * the token of the latest Save.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cydevex.Audio;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Voices;

namespace Cydevex.JukeDoX.EBookOut.DAISY
{
    /// <summary>
    /// Writes every chapter of the document through its chapter writer on a worker thread, then
    /// the NCC, text and SMIL documents. The audio is always WAV.
    /// </summary>
    public class DaisyWriter : IDaisyWriter
    {
        private readonly IVoiceService voice;
        private readonly VoiceEncoder encoder;
        private CancellationTokenSource cts;
        private bool isProcessing;

        public DaisyWriter(IVoiceService voice, VoiceEncoder encoder)
        {
            this.voice = voice;
            this.encoder = encoder;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // Created with the writer, so reports reach the thread that created it.
        public Progress<string> Progress { get; } = new Progress<string>();

        public bool IsProcessing
        {
            get => isProcessing;
            private set
            {
                isProcessing = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsProcessing)));
            }
        }

        public async Task Save(string folder, DocumentFile file, DaisyInfo info)
        {
            // A new token source per Save, so Cancel always targets the most recent run.
            cts = new CancellationTokenSource();
            IsProcessing = true;
            try
            {
                Directory.CreateDirectory(folder);
                file.Document.WriteBack();

                var token = cts.Token;
                // Progress<T> implements Report explicitly, so it is called through
                // IProgress<string>.
                IProgress<string> progress = Progress;
                // The token also goes to Task.Run: cancelled before it starts, the work never runs
                // and the await throws.
                await Task.Run(() =>
                {
                    var pkg = new DaisyPackage(folder, info, voice, encoder);
                    var chapters = file.Document.ChapterTree.GetAllChapters().ToArray();
                    for (int i = 0; i < chapters.Length; i++)
                    {
                        var c = chapters[i];
                        progress.Report($"チャプター{i + 1}/{chapters.Length} {c.Name}");
                        var w = ChapterWriter.GetWriter(c, pkg.Ncc, pkg.AddXHtml(c), pkg.AddSmil(c), pkg);
                        // Only the first chapter goes through SaveFirst; every later one uses
                        // Save.
                        if (i == 0) { w.SaveFirst(token); } else { w.Save(token); }
                    }
                    pkg.Save();
                }, token);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public void Cancel()
        {
            cts?.Cancel();
        }
    }
}
