/*
 * Works out which recording commands are available for the open document and runs the chosen
 * recording. The service listens to the document manager. When the current document changes, it
 * moves its IsSelected listeners from the old document's chapters to the new ones and recomputes
 * four availability flags, which raise PropertyChanged through SetField. Most public Record
 * methods build a DefaultSavePath from the file and the encoder settings and ask the dialog
 * service for a destination. They wrap the answer in a request object and hand it to a private
 * overload. That overload saves the document's flow sync and runs a recorder under OpenProgress.
 * Dispose removes the manager and chapter handlers again.
 */
namespace Cydevex.JukeDoX.Recording
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    using Cydevex.Audio;
    using Cydevex.JukeDoX.ChapterList;
    using Cydevex.JukeDoX.Documents;
    using Cydevex.JukeDoX.FileList;
    using Cydevex.JukeDoX.Playback;
    using Cydevex.JukeDoX.Voices;

    /// <summary>
    /// Works out which recording commands are available for the current document and chapter. Each
    /// public Record method asks for an output location through a dialog and then runs a recorder
    /// under a progress dialog. Every one returns false when the user cancels.
    /// </summary>
    public class RecordingService : IRecordingService, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Only RecordFilePerChapter is read from this setting. It is read both when a file is
        /// recorded and when a file is recorded with delimiters.
        /// </summary>
        private readonly IRecordingSetting setting;

        /// <summary>
        /// This is not read here. It is only handed on to each recorder, which uses it for things
        /// such as how far back the voice-setting context reaches.
        /// </summary>
        private readonly IPlaybackSetting playSetting;

        private readonly DocumentManager docman;

        private readonly IRecordingDialogService dialog;

        private readonly IVoiceService voice;

        private readonly IRecordingCacheService cache;

        /// <summary>
        /// Its Setting feeds every DefaultSavePath. The encoder itself is handed to each recorder,
        /// which merges and saves the audio.
        /// </summary>
        private readonly VoiceEncoder encoder;

        /// <summary>
        /// This is used only to get the caret-to-end range and the text selection for the two
        /// selection-based commands.
        /// </summary>
        private readonly IViewerService view;

        /// <summary>
        /// The four flag fields are written only through SetField. They start false, and nothing
        /// changes them until the manager raises a CurrentDocument or CurrentChapter change,
        /// because the constructor does not call Check.
        /// </summary>
        private bool _CanFileRecord;

        private bool _CanChapterRecord;

        private bool _CanDelimiterRecord;

        private bool _CanCellRecord;

        public RecordingService(IRecordingSetting setting, IPlaybackSetting playSetting, DocumentManager docman, IRecordingDialogService dialog, IVoiceService voice, IRecordingCacheService cache, VoiceEncoder encoder, IViewerService view)
        {
            this.setting = setting;
            this.playSetting = playSetting;
            this.docman = docman;
            this.dialog = dialog;
            this.voice = voice;
            this.cache = cache;
            this.encoder = encoder;
            this.view = view;
            // Keeps the Can* flags in step with the current document and chapter.
            docman.PropertyChanged += this.Docman_PropertyChanged;
        }

        /// <summary>
        /// Change notices for any other property name are ignored.
        /// </summary>
        private void Docman_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.docman.CurrentDocument))
            {
                // The old document's chapters are unhooked before it is replaced, so their
                // IsSelected changes no longer trigger Check. Both Dettach and Attach accept null.
                this.Dettach(this.WatchingDoc);

                // The hooked document is kept here rather than read back from the manager. This
                // way the next Dettach and Dispose unhook exactly the chapters that were hooked,
                // even after CurrentDocument has moved on.
                this.WatchingDoc = this.docman.CurrentDocument;

                this.Attach(this.WatchingDoc);

                // Check runs after Attach, so the flags already reflect the new document's checked
                // chapters.
                this.Check();
            }
            else if (e.PropertyName == nameof(this.docman.CurrentChapter))
            {
                // A chapter change alone does not re-hook anything, because the chapter set
                // belongs to the document.
                this.Check();
            }
        }

        /// <summary>
        /// Hooks only the chapters that GetAllChapters returns at this moment.
        /// </summary>
        private void Attach(DocumentData watchingDoc)
        {
            if (watchingDoc == null) return;
            foreach (JDXChapter c in watchingDoc.ChapterTree.GetAllChapters())
            {
                c.PropertyChanged += this.Chapter_PropertyChanged;
            }

        }

        private void Dettach(DocumentData watchingDoc)
        {
            if (watchingDoc == null) return;
            // This walks the chapter tree as it is now. If the tree changed since Attach, the
            // handlers removed here may differ from those that were added.
            foreach (JDXChapter c in watchingDoc.ChapterTree.GetAllChapters())
            {
                c.PropertyChanged -= this.Chapter_PropertyChanged;
            }

        }

        private void Chapter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsSelected affects the flags, so other chapter property changes do not
            // recompute them.
            if (e.PropertyName == nameof(JDXChapter.IsSelected))
            {
                this.Check();
            }
        }

        /// <summary>
        /// A file can be recorded whenever a document is open. Chapters can be recorded when the
        /// current chapter is a section chapter or any chapter is checked. Delimiter recording
        /// needs a current chapter or a checked chapter. Cell recording needs the current chapter
        /// to be a table chapter. With no document, every flag is false.
        /// </summary>
        private void Check()
        {
            var doc = this.docman.CurrentDocument;
            var chapter = this.docman.CurrentChapter;
            // Example: a document is open, no current chapter, and one chapter is checked. This
            // gives file true, chapter true, delimiter true and cell false.
            if (doc != null)
            {
                this.CanFileRecord = true;
                bool isSectionChapter = chapter?.IsSectionChapter ?? false;
                // This scans the whole chapter tree on every call, so each IsSelected toggle costs
                // one full traversal.
                bool anyChapterSelected = doc.ChapterTree.GetAllChapters().Any(c => c.IsSelected);
                this.CanChapterRecord = isSectionChapter || anyChapterSelected;
                this.CanDelimiterRecord = chapter != null || anyChapterSelected;
                this.CanCellRecord = chapter?.IsTableChapter ?? false;
            }
            else
            {
                this.CanFileRecord = false;
                this.CanChapterRecord = false;
                this.CanDelimiterRecord = false;
                this.CanCellRecord = false;
            }
        }

        /// <summary>
        /// This is null until the first CurrentDocument change. A null value is what Attach,
        /// Dettach and Dispose skip over.
        /// </summary>
        private DocumentData WatchingDoc { get; set; }

        public bool CanFileRecord
        {
            get => this._CanFileRecord;
            // PropertyChanged is raised only when the value actually changes.
            private set => this.SetField(ref this._CanFileRecord, value);
        }

        public bool CanChapterRecord
        {
            get => this._CanChapterRecord;
            private set => this.SetField(ref this._CanChapterRecord, value);
        }

        public bool CanDelimiterRecord
        {
            get => this._CanDelimiterRecord;
            private set => this.SetField(ref this._CanDelimiterRecord, value);
        }

        public bool CanCellRecord
        {
            get => this._CanCellRecord;
            private set => this.SetField(ref this._CanCellRecord, value);
        }

        #region Recording

        /// <summary>
        /// Records the whole current file when no chapter is checked. Otherwise it records the
        /// selected section chapters, which returns false if there are none.
        /// </summary>
        public bool RecordAuto()
        {
            if (this.docman.IsNoCheckOnChapter())
            {
                var file = this.docman.CurrentFile;
                return this.RecordFile(file);
            }
            else
            {
                var file = this.docman.CurrentFile;
                // The file and chapter list are read from the manager at the moment of the call.
                // RecordAuto has no catch of its own and relies on the catch in RecordFile or
                // RecordChapter.
                var chapters = this.docman.GetSelectedSectionChapters();
                return this.RecordChapter(file, chapters);
            }
        }

        /// <summary>
        /// Returns false when the dialog returns null. Any exception is reported through
        /// Trace.Assert and also turned into false.
        /// </summary>
        public bool RecordFromCaret()
        {
            try
            {
                var file = this.docman.CurrentFile;

                // This differs from RecordSelection only in the range it records, which runs from
                // the caret to the end of the view instead of the current text selection.
                DocumentRange selection = this.view.GetCaretToViewEnd();
                var sp = new DefaultSavePath(file, this.encoder.Setting);
                // Default output path suggested to the user in the file dialog.
                string outfile = this.dialog.SelectFile(sp.GetFile());
                if (outfile == null) return false;

                RecordingSelection recordingSelection = new RecordingSelection
                {
                    File = file,
                    Selection = selection,
                    OutFile = outfile,
                };
                // This calls the private overload, chosen by the RecordingSelection argument. It
                // saves the document and runs the selection recorder under the progress dialog.
                return this.RecordSelection(recordingSelection);
            }
            catch (Exception e)
            {
                // The condition is false, so every caught exception fails the assertion and sends
                // the fixed message, with e.ToString() as detail, to the trace listeners. The
                // caller then gets the same false as for a cancel.
                Trace.Assert(false, "録音処理中にエラーが発生しました。", e.ToString());
                return false;
            }
        }

        public bool RecordSelection()
        {
            try
            {
                var file = this.docman.CurrentFile;

                // The range is taken before the dialog opens, so it reflects the selection at the
                // moment the command was chosen.
                DocumentRange selection = this.view.GetTextSelection();
                var sp = new DefaultSavePath(file, this.encoder.Setting);
                string outfile = this.dialog.SelectFile(sp.GetFile());
                if (outfile == null) return false;

                RecordingSelection recordingSelection = new RecordingSelection
                {
                    File = file,
                    Selection = selection,
                    OutFile = outfile,
                };
                return this.RecordSelection(recordingSelection);
            }
            catch (Exception e)
            {
                Trace.Assert(false, "録音処理中にエラーが発生しました。", e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Stops at the first file that fails or is cancelled. Files before it are left recorded.
        /// </summary>
        public bool RecordFiles()
        {
            // Only entries marked IsSelected in the file list are offered, each with its suggested
            // save path. If none are selected, the dialog still receives an empty array.
            var files = this.docman.FileList.Where(f => f.IsSelected)
                .Select(f => new DefaultSavePath(f, this.encoder.Setting))
                .ToArray();
            var filelist = this.dialog.SelectFiles(files);
            if (filelist == null) return false;
            // Files are recorded one after another in the order the dialog returned them, each
            // under its own progress dialog.
            foreach (var file in filelist)
            {
                if (!this.RecordFile(file)) return false;
            }

            // This also returns true when the dialog returns an empty list, because nothing
            // failed.
            return true;
        }

        public bool RecordFile(DocumentFile file)
        {
            try
            {
                var sp = new DefaultSavePath(file, this.encoder.Setting);
                // IsPerChapter is copied from the setting now. The private RecordFile therefore
                // branches on this captured value, not on the live setting.
                RecordingFile rf = new RecordingFile
                {
                    File = file,
                    IsPerChapter = this.setting.RecordFilePerChapter,
                };
                // The per-chapter setting decides whether the user is asked for a folder or for a
                // single file.
                if (rf.IsPerChapter)
                {
                    string outfolder = this.dialog.SelectFolder(sp.GetFolder());
                    if (outfolder == null) return false;

                    // Only one of OutFolder and OutFile is set. The other stays at its default,
                    // depending on the branch taken.
                    rf.OutFolder = outfolder;
                }
                else
                {
                    string outfile = this.dialog.SelectFile(sp.GetFile());
                    if (outfile == null) return false;

                    rf.OutFile = outfile;
                }

                return this.RecordFile(rf);
            }
            catch (Exception e)
            {
                Trace.Assert(false, "録音処理中にエラーが発生しました。", e.ToString());
                return false;
            }
        }

        public bool RecordFileWithDelimiter(DocumentFile file)
        {
            try
            {
                var sp = new DefaultSavePath(file, this.encoder.Setting);
                // The delimiter dialog returns the whole request, including the file and the split
                // markers, or null on cancel. No other prompt is shown.
                RecordingDelimiter delim = this.dialog.SelectDelimiter(sp);
                if (delim == null) return false;

                return this.RecordFileWithDelimiter(delim);
            }
            catch (Exception e)
            {
                Trace.Assert(false, "録音処理中にエラーが発生しました。", e.ToString());
                return false;
            }
        }

        public bool RecordChapter(DocumentFile file, IList<JDXChapter> chapters)
        {
            try
            {
                // An empty list returns false before any dialog opens.
                if (!chapters.Any()) return false;
                RecordingChapters rc = new RecordingChapters
                {
                    File = file,
                    Chapters = chapters,
                };
                // This overload takes the chapter list, so the suggested name and folder can
                // depend on the chapters chosen.
                var sp = new DefaultSavePath(file, chapters, this.encoder.Setting);
                // A single chapter goes to one file. Several chapters go to a folder.
                if (rc.IsSingle)
                {
                    string outfile = this.dialog.SelectFile(sp.GetFile());
                    if (outfile == null) return false;
                    rc.OutFile = outfile;
                }
                else
                {
                    string outfolder = this.dialog.SelectFolder(sp.GetFolder());
                    if (outfolder == null) return false;
                    rc.OutFolder = outfolder;
                }

                return this.RecordChapter(rc);
            }
            catch (Exception e)
            {
                Trace.Assert(false, "録音処理中にエラーが発生しました。", e.ToString());
                return false;
            }
        }

        public bool RecordChapterWithDelimiter(DocumentFile file, JDXChapter chapter)
        {
            try
            {
                // Delimiter, cell and cell-with-delimiter recording all build the suggested path
                // from a single chapter.
                var sp = new DefaultSavePath(file, chapter, this.encoder.Setting);
                RecordingDelimiter delim = this.dialog.SelectDelimiter(sp);
                if (delim == null) return false;

                return this.RecordChapterWithDelimiter(delim);
            }
            catch (Exception e)
            {
                Trace.Assert(false, "録音処理中にエラーが発生しました。", e.ToString());
                return false;
            }
        }

        public bool RecordCells(DocumentFile file, JDXChapter chapter)
        {
            try
            {

                var sp = new DefaultSavePath(file, chapter, this.encoder.Setting);
                // The cell dialog returns a complete request, or null on cancel. The chapter is
                // not checked for a table here.
                RecordingCell cell = this.dialog.SelectCell(sp);
                if (cell == null) return false;

                return this.RecordCells(cell);
            }
            catch (Exception e)
            {
                Trace.Assert(false, "録音処理中にエラーが発生しました。", e.ToString());
                return false;
            }
        }

        public bool RecordCellsWithDelimiter(DocumentFile file, JDXChapter chapter)
        {
            try
            {

                var sp = new DefaultSavePath(file, chapter, this.encoder.Setting);
                // This returns one request that holds both the chosen cells and the delimiters for
                // TableWithDelimiterRecorder.
                RecordingCellAndDelimiter cell = this.dialog.SelectCellAndDelimiter(sp);
                if (cell == null) return false;

                return this.RecordCellsWithDelimiter(cell);
            }
            catch (Exception e)
            {
                Trace.Assert(false, "録音処理中にエラーが発生しました。", e.ToString());
                return false;
            }
        }

        #endregion

        #region Recorders

        /// <summary>
        /// Every recorder runs only after FlowDocumentSync.Save. It is disposed once OpenProgress
        /// returns, and OpenProgress's result is passed back to the caller.
        /// </summary>
        private bool RecordSelection(RecordingSelection selection)
        {
            // Save runs before the recorder is built. If it throws, no recorder is created, and
            // the exception goes to the caller's catch.
            selection.File.Document.FlowDocumentSync.Save();

            using (var rec = new TextSelectionRecorder(selection, this.voice, this.encoder, this.cache, this.playSetting))
            {
                // The using block disposes the recorder whether OpenProgress returns or throws.
                return this.dialog.OpenProgress(rec);
            }
        }

        private bool RecordFile(RecordingFile file)
        {
            file.File.Document.FlowDocumentSync.Save();

            // The choice depends on the IsPerChapter flag captured when the request was built: one
            // output per chapter into a folder, or one single file.
            if (file.IsPerChapter)
            {
                using (var rec = new FileAllChapterRecorder(file, this.voice, this.encoder, this.cache, this.playSetting))
                {
                    return this.dialog.OpenProgress(rec);
                }
            }
            else
            {
                using (var rec = new FileSingleRecorder(file, this.voice, this.encoder, this.cache, this.playSetting))
                {
                    return this.dialog.OpenProgress(rec);
                }
            }
        }

        private bool RecordFileWithDelimiter(RecordingDelimiter delims)
        {
            delims.File.Document.FlowDocumentSync.Save();

            // Unlike RecordFile, this reads the live setting at recording time, because the
            // delimiter request carries no per-chapter flag.
            if (this.setting.RecordFilePerChapter)
            {
                using (var rec = new FileAllChapterDelimiterRecorder(delims, this.voice, this.encoder, this.cache, this.playSetting))
                {
                    return this.dialog.OpenProgress(rec);
                }
            }
            else
            {
                using (var rec = new FileSingleDelimiterRecorder(delims, this.voice, this.encoder, this.cache, this.playSetting))
                {
                    return this.dialog.OpenProgress(rec);
                }
            }
        }

        private bool RecordChapter(RecordingChapters chapter)
        {
            chapter.File.Document.FlowDocumentSync.Save();

            using (var rec = new ChapterRecorder(chapter, this.voice, this.encoder, this.cache, this.playSetting))
            {
                return this.dialog.OpenProgress(rec);
            }
        }

        private bool RecordChapterWithDelimiter(RecordingDelimiter delims)
        {
            delims.File.Document.FlowDocumentSync.Save();

            using (var rec = new ChapterDelimiterRecorder(delims, this.voice, this.encoder, this.cache, this.playSetting))
            {
                return this.dialog.OpenProgress(rec);
            }
        }

        private bool RecordCells(RecordingCell cells)
        {
            cells.File.Document.FlowDocumentSync.Save();

            // The table recorder gets the cell request as the dialog returned it, including the
            // read mode and the selected cells.
            using (var rec = new TableRecorder(cells, this.voice, this.encoder, this.cache, this.playSetting))
            {
                return this.dialog.OpenProgress(rec);
            }
        }

        private bool RecordCellsWithDelimiter(RecordingCellAndDelimiter cellds)
        {
            cellds.File.Document.FlowDocumentSync.Save();

            using (var rec = new TableWithDelimiterRecorder(cellds, this.voice, this.encoder, this.cache, this.playSetting))
            {
                return this.dialog.OpenProgress(rec);
            }
        }

        #endregion

        /// <summary>
        /// This makes repeated Dispose calls, and the finalizer after Dispose, do nothing.
        /// </summary>
        private bool disposedValue;

        private readonly CompositeDisposable disposer = new CompositeDisposable();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The default equality comparer decides the outcome. Example: setting CanFileRecord from
        /// false to true stores the value, raises PropertyChanged with "CanFileRecord" filled in by
        /// CallerMemberName, and returns true. Setting true again returns false and raises nothing.
        /// </summary>
        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            this.RaisePropertyChanged(name);
            return true;
        }

        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            // The event is raised on whichever thread ran Check, which is the thread that raised
            // the manager's or a chapter's PropertyChanged.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Disposing more than once is harmless. The CompositeDisposable is disposed only on the
        /// disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (this.disposer != null && !this.disposer.IsDisposed)
                    {
                        this.disposer.Dispose();
                    }

                    // The manager handler is removed before the chapters are unhooked, so no
                    // CurrentDocument change can re-attach chapters while the service is torn
                    // down.
                    this.docman.PropertyChanged -= this.Docman_PropertyChanged;
                    this.Dettach(this.WatchingDoc);
                }

                // On the finalizer path the flag is set without touching the manager or chapters,
                // which may already have been collected.
                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // After an explicit Dispose, the finalizer is suppressed, so Dispose(false) never runs
            // for this instance.
            GC.SuppressFinalize(this);
        }

        #region ~RecordingService() 

        ~RecordingService()
        {
            // This passes false, so only the disposed flag changes. The event handlers and the
            // CompositeDisposable are left as they are.
            this.Dispose(false);
        }

        #endregion
    }
}
