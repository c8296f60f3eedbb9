/*
 * Keeps the list of open documents and tracks which file, document and chapter is current,
 * reporting changes through INotifyPropertyChanged. Files come from paths, folders, new or pasted
 * text, or a playlist, and each passes through LoadFile, which adds it to FileList, picks a reader
 * and removes it again if loading fails. Setting CurrentFile sets CurrentDocument, which sets
 * CurrentChapter, and handlers on the current file and document keep the lower levels in step when
 * those objects change. Saving goes through DocumentSaver, and disposing writes the default
 * playlist and then deletes temporary files.
 */
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Documents.Reader;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Playback;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Cydevex.JukeDoX
{
    public class DocumentManager : INotifyPropertyChanged, IDisposable
    {
        private readonly IDocumentConfig conf;
        private readonly IDocumentNotifier notify;
        private readonly IAutoRubySaver rubySaver;
        private readonly WriterSelector wselector;
        private readonly ISaveDocumentDialogService dialog;
        private readonly FileListReader flReader;
        private readonly FileListWriter flWriter;
        private readonly FileCreator fileCreator;
        private readonly ITableSetting tableSetting;

        public DocumentManager(IDocumentConfig conf,
            IDocumentNotifier notify,
            IAutoRubySaver rubySaver,
            ReaderSelector rs,
            WriterSelector ws,
            ISaveDocumentDialogService dialog,
            IPlaybackSetting playSetting)
        {
            this.conf = conf;
            this.notify = notify;
            this.rubySaver = rubySaver;
            ReaderSelector = rs;
            wselector = ws;
            this.dialog = dialog;
            flReader = new FileListReader();
            flWriter = new FileListWriter();
            fileCreator = new FileCreator(conf);
            // The IPlaybackSetting argument is kept as the ITableSetting handed to every
            // DocumentLoader.
            tableSetting = playSetting;
            FileList = new DocumentFileCollection();

            // The returned task is not awaited, so the constructor can return before the default
            // playlist has finished loading.
            LoadPlaylist(conf.DefaultPlayListPath);
        }

        public ReaderSelector ReaderSelector { get; }
        public DocumentFileCollection FileList { get; private set; }
        DocumentFile _CurrentFile;
        public DocumentFile CurrentFile
        {
            get { return _CurrentFile; }
            set
            {
                // Order matters: the handler moves from the old file to the new one before the
                // field changes. CurrentDocument is assigned last, and its setter goes on to reset
                // CurrentChapter.
                if(_CurrentFile != value)
                {
                    DettachFilePropChange(_CurrentFile);
                    AttachFilePropChange(value);
                    _CurrentFile = value;
                    RaisePropertyChanged();
                    // This runs before CurrentDocument switches, so the new document's handler is
                    // not yet attached when its chapter is cleared.
                    value?.Document?.SetChapter(null);
                    CurrentDocument = value?.Document;
                }
            }
        }
        void DettachFilePropChange(DocumentFile file)
        {
            if(file != null)
                file.PropertyChanged -= CurrentFile_PropertyChanged;
        }
        void AttachFilePropChange(DocumentFile file)
        {
            if (file != null)
                file.PropertyChanged += CurrentFile_PropertyChanged;
        }
        /// <summary>
        /// Follows a Document replaced on the current file, for example by ReLoad, so
        /// CurrentDocument does not keep pointing at the old data.
        /// </summary>
        void CurrentFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var f = sender as DocumentFile;
            if (e.PropertyName == nameof(f.Document))
                CurrentDocument = f.Document;
        }

        DocumentData _CurrentDocument;
        public DocumentData CurrentDocument
        {
            get { return _CurrentDocument; }
            set
            {
                if(_CurrentDocument != value)
                {
                    DettachDocPropChange(_CurrentDocument);
                    AttachDocPropChange(value);
                    _CurrentDocument = value;
                    RaisePropertyChanged();
                    // A newly current document always starts at its dummy root chapter, or at null
                    // when there is no document.
                    CurrentChapter = value?.DummyRootChapter;
                }
            }
        }
        void DettachDocPropChange(DocumentData data)
        {
            if(data != null)
                data.PropertyChanged -= CurrentDocument_PropertyChanged;
        }
        void AttachDocPropChange(DocumentData data)
        {
            if (data != null)
                data.PropertyChanged += CurrentDocument_PropertyChanged;
        }
        /// <summary>
        /// Mirrors the document's own chapter choice, which SetCurrentChapter triggers through
        /// doc.SetChapter, into this manager's CurrentChapter.
        /// </summary>
        void CurrentDocument_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var data = sender as DocumentData;
            if (e.PropertyName == nameof(data.CurrentChapter))
                CurrentChapter = data.CurrentChapter;
        }

        JDXChapter _CurrentChapter;
        public JDXChapter CurrentChapter
        {
            get { return _CurrentChapter; }
            set { SetField(ref _CurrentChapter, value); }
        }

        /// <summary>
        /// Returns true when there is no document, and also when the tree has no chapters, because
        /// All on an empty sequence is true.
        /// </summary>
        public bool IsNoCheckOnChapter()
        {
            var doc = CurrentDocument;
            if (doc == null) return true;
            return doc.ChapterTree
                .GetAllChapters()
                .All(c => c.IsSelected == false);
        }

        /// <summary>
        /// Checked section chapters win. Otherwise the current chapter is used if it is a section
        /// chapter, and otherwise the list is empty. For example, with none checked and current
        /// chapter S a section, the result is [S].
        /// </summary>
        public IList<JDXChapter> GetSelectedSectionChapters()
        {
            if (CurrentDocument == null)
                return Enumerable.Empty<JDXChapter>().ToList();

            var xs = CurrentDocument.ChapterTree
                .GetAllChapters()
                .Where(c => c.IsSectionChapter)
                .Where(c => c.IsSelected)
                .ToList();
            if (xs.Any())
                return xs;
            if (CurrentChapter?.IsSectionChapter == true)
                return new[] { CurrentChapter };

            return Enumerable.Empty<JDXChapter>().ToList();
        }

        public JDXChapter GetSelectedTableChapter()
        {
            if (CurrentChapter == null) return null;
            if (CurrentChapter.IsTableChapter == false) return null;
            return CurrentChapter;
        }


        public async Task OpenFile(params string[] _pathes)
        {
            var paths = _pathes.Where(s => !string.IsNullOrWhiteSpace(s)).ToArray(); // 変なパスは無視
            // Computed before loading, because after LoadFile adds entries FileList.Any() would
            // always be true.
            var select = paths.Length == 1 || !FileList.Any(); //複数のファイルを開いた場合は最初のファイルをアクティブにしない(多分)

            // Files load one after another in the order given, so FileList keeps that order.
            foreach (var path in paths)
                await LoadFile(path);

            if (select && paths.Length > 0)
            {
                var f = FileList.Get(paths[0]);
                if (f != null)
                    SetCurrentFileOnly(f);
            }
        }

        public async Task OpenFolder(string folder)
        {
            if (!Directory.Exists(folder))
                return;
            // A folder the reader selector treats as special is opened as a single document
            // instead of being scanned.
            if (ReaderSelector.IsSpecialFolder(folder))
            {
                var f = await LoadFile(folder);
                if (f != null)
                    SetCurrentFileOnly(f);
            }
            else
            {
                // ディレクトリ内を開く
                var dinfo = new DirectoryInfo(folder);
                // EnumerateFiles without options lists only top-level files, and these loads are
                // started together rather than one by one.
                var docFiles = await Task.WhenAll(dinfo.EnumerateFiles()
                    .Select(f => f.FullName)
                    .ToArray()
                    .Select(i => LoadFile(i)));
                // Task.WhenAll keeps enumeration order, and files that did not load are null, so
                // ok[0] is the first file that loaded.
                var ok = docFiles.Where(f => f != null).ToArray();
                if (ok.Any())
                    SetCurrentFiles(ok[0], ok);
            }
        }


        public async Task NewFile()
        {
            var path = fileCreator.CreateNewFile();
            var f = await LoadFile(path);
            if(f != null)
            {
                // Marked temporary: SavePlaylist does not count it in the current index, saving it
                // creates a new file and closes it, and Dispose deletes it from disk.
                f.IsTemp = true;
                SetCurrentFileOnly(f);
            }
        }

        public async Task PasteFile(string text = "")
        {
            var path = fileCreator.CreateNewFile(text);
            var f = await LoadFile(path);
            if (f != null)
            {
                f.IsTemp = true;
                SetCurrentFileOnly(f);
            }
        }


        public async Task LoadPlaylist(string path)
        {
            // Saved before loading, so the playlist's last position is only restored into a list
            // that was empty.
            var openLast = !FileList.Any();
            var data = flReader.GetItems(path);
            foreach (var item in data.Entries)
            {
                var f = await LoadFile(item.Path);
                if (f != null)
                    f.IsEditting = item.SaveFlag;
            }
            // LastIndex is checked against the loaded list. For example, with LastIndex 2 and
            // three files loaded, the third file becomes current.
            if (openLast && data.LastIndex >= 0 && data.LastIndex < FileList.Count)
                SetCurrentFileOnly(FileList[data.LastIndex]);
        }

        public void CloseFile(params DocumentFile[] files)
        {
            // A new current file is chosen before anything is removed, so the file's old position
            // is still known.
            if (files.Contains(CurrentFile))
            {
                // When every open file is being closed, no file stays current.
                if (FileList.Count == files.Length)
                    SetCurrentFile(null);
                else
                {
                    // The first closed file's position in the full list is reused in the remaining
                    // list. With A B C D and current B closed, index 1 picks C. Closing current D
                    // gives index 3, which does not fit in A B C, so A is picked.
                    var basefile = files.First();
                    var index = FileList.IndexOf(basefile);
                    var flist = FileList.Except(files).ToArray();
                    if (flist.Length > index) // 閉じるファイルと位置がかぶらないファイルを選択
                        SetCurrentFile(flist[index]);
                    else
                        SetCurrentFile(flist[0]);
                }
            }
            foreach (var f in files)
                FileList.Remove(f);
        }

        public void SavePlaylist(string path)
        {
            // Counted over saved entries, as temporary files are not written. This is -1 when
            // there is no current file.
            var cindex = FileList.Where(f => !f.IsTemp).ToList().IndexOf(CurrentFile);
            flWriter.Write(path, FileList, cindex);
        }


        /// <summary>
        /// Marks this file selected without clearing other selections, unlike SetCurrentFileOnly.
        /// </summary>
        public void SetCurrentFile(DocumentFile file)
        {
            if (file != null)
                file.IsSelected = true;
            CurrentFile = file;
        }

        public void SetCurrentFileOnly(DocumentFile file)
        {
            foreach (var f in FileList)
            {
                if (f == file)
                    f.IsSelected = true;
                else
                    f.IsSelected = false;
            }
            CurrentFile = file;
        }

        public void SetCurrentFiles(DocumentFile current, IList<DocumentFile> files)
        {
            foreach (var f in FileList)
            {
                // Any file not in files is deselected, so the selection ends up exactly matching
                // the given list.
                if (files.Contains(f))
                    f.IsSelected = true;
                else
                    f.IsSelected = false;
            }
            CurrentFile = current;
        }

        /// <summary>
        /// Does nothing without a document or chapter. Otherwise it clears every check in the tree
        /// so only c is selected, then hands c to the document.
        /// </summary>
        public void SetCurrentChapter(JDXChapter c)
        {
            var doc = CurrentDocument;
            if (doc == null) return;
            if (c == null) return;

            foreach (var chap in doc.ChapterTree.GetAllChapters())
                chap.IsSelected = false;

            c.IsSelected = true;

            doc.SetChapter(c);
        }


        public void ReloadAll()
        {
            // Iterates over a copy because removing from FileList while enumerating it would
            // throw.
            foreach (var f in FileList.ToArray())
            {
                if (!f.IsExists)
                    FileList.Remove(f); // リストから削除
            }
        }

        public async Task<bool> SaveDocument(DocumentFile d)
        {
            // A file with no loaded document has nothing to write and counts as saved.
            if (d?.Document == null) return true;
            if (d.IsEditting)
                return await SaveDocumentOverWrite(d);
            else
                return await SaveDocumentCreateNew(d);
        }

        async Task<bool> SaveDocumentOverWrite(DocumentFile d)
        {
            var sv = new DocumentSaver(wselector, dialog);
            // Success means the saver returned a result rather than null.
            return await sv.Overwrite(d) != null;
        }

        /// <summary>
        /// Saving under a new path opens that path as a new entry marked editable. A temporary
        /// original is closed, but a non-temporary one stays open next to the copy.
        /// </summary>
        async Task<bool> SaveDocumentCreateNew(DocumentFile d)
        {
            var sv = new DocumentSaver(wselector, dialog);
            var r = await sv.CreateNew(d);
            if (r == null) return false;
            var n = await LoadFile(r);
            if (n != null)
                n.IsEditting = true;
            if (d.IsTemp)
                CloseFile(d);
            return true;
        }


        public async Task<bool> ReLoad(DocumentFile file)
        {
            // The old document is dropped first. If this is the current file,
            // CurrentFile_PropertyChanged then updates CurrentDocument.
            file.Document = null;
            var reader = ReaderSelector.Select(file.FilePath);
            using (var loader = new DocumentLoader(file, reader, notify, rubySaver, tableSetting))
                return await loader.Load();
        }

        /// <summary>
        /// A path already in the list returns the existing entry without reloading it. A new entry
        /// is added before loading and removed again when no reader matches or Load reports
        /// failure, so only loaded files stay in FileList.
        /// </summary>
        async Task<DocumentFile> LoadFile(string path)
        {
            if (FileList.Contains(path))
                return FileList.Get(path);
            var f = CreateDocumentFile(path);
            if (f == null)
                return null;
            FileList.Add(f);
            var reader = ReaderSelector.Select(f.FilePath);
            if(reader != null)
            {
                using (var loader = new DocumentLoader(f, reader, notify, rubySaver, tableSetting))
                {
                    var b = await loader.Load();
                    if (b) return FileList.Get(path);
                    else
                    {
                        FileList.Remove(f);
                        return null;
                    }
                }
            }
            else
            {
                FileList.Remove(f);
            }
            return null;
        }

        /// <summary>
        /// Blank paths give null. Other paths become full paths, so relative and absolute forms
        /// name the same entry.
        /// </summary>
        DocumentFile CreateDocumentFile(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return null;
            if (Directory.Exists(path))
                return CreateFromFolder(path);
            else
                return CreateFromFile(path);
        }

        DocumentFile CreateFromFile(string path)
        {
            var p = new FileInfo(path).FullName;
            return new DocumentFile(p);
        }

        DocumentFile CreateFromFolder(string path)
        {
            var p = new DirectoryInfo(path).FullName;
            return new DocumentFile(p);
        }


        /// <summary>
        /// Temporary entries are closed before their files are deleted from disk.
        /// </summary>
        void CleanUpTemp()
        {
            var temp = FileList.Where(f => f.IsTemp).ToArray();
            foreach (var t in temp)
            {
                CloseFile(temp);
                File.Delete(t.FilePath);
            }
        }

        public IEnumerable<DocumentFile> GetTempFiles()
        {
            return FileList.Where(f => f.IsTemp);
        }

        public IEnumerable<DocumentFile> GetDirtyFiles()
        {
            // Files whose document is not loaded are not counted as dirty.
            return FileList.Where(f => f.Document?.IsDirty() == true);
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns false and raises no event when the value is unchanged.
        /// </summary>
        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            RaisePropertyChanged(name);
            return true;
        }

        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        #region IDisposable Support

        private bool disposedValue = false;

        /// <summary>
        /// Only an explicit Dispose saves the default playlist and then removes temporary files.
        /// The playlist is written first, while the current file is still in the list. The
        /// finalizer path only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    SavePlaylist(conf.DefaultPlayListPath);
                    CleanUpTemp();
                }
                disposedValue = true;
            }
        }

        ~DocumentManager()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

}
