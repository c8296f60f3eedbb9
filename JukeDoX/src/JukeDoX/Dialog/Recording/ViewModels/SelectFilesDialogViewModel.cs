/*
 * Backs a dialog that lists several documents to record. For each one, the user chooses whether to
 * record it and picks either a single output file or, in per-chapter mode, an output folder. The
 * constructor wraps each DefaultSavePath in a SelectedFileViewModel whose per-chapter mode starts
 * from the recording setting. SetPath opens the folder or file picker to match that mode, and Ok
 * and Cancel raise RequestClose. GetResult then turns the enabled rows into RecordingFile values,
 * and each row resets its path to a default whenever its mode flips.
 */
using Reactive.Bindings;
using Cydevex.JukeDoX.Recording;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Cydevex.JukeDoX.Dialog.Recording.ViewModels
{
    /// <summary>
    /// 出力ファイルを指定するダイアログViewModel。
    /// </summary>
    public class SelectFilesDialogViewModel
    {
        public event EventHandler<bool> RequestClose;


        /// <summary>
        /// Designer 用のコンストラクタです。
        /// </summary>
        [Obsolete]
        public SelectFilesDialogViewModel()
        {
            // Three empty rows give the designer something to show; the commands and settings stay
            // null.
            Items = new[]
            {
                new SelectedFileViewModel(),
                new SelectedFileViewModel(),
                new SelectedFileViewModel()
            };
        }


        /// <summary>
        /// Each entry in defs becomes one row, in the same order. selectFile and selectFolder
        /// receive the row's current path and return the chosen one, or null.
        /// </summary>
        public SelectFilesDialogViewModel(
            DefaultSavePath[] defs,
            Func<string, string> selectFile, 
            Func<string, string> selectFolder,
            IRecordingSetting recset)
        {
            WindowTitle = new ReactiveProperty<string>("選択ファイル録音", mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

            this.RecordSetting = recset;
            // Every row starts enabled, and all rows take recset.RecordFilePerChapter as their
            // starting mode. The setting is read once here.
            this.Items = defs.Select(d => new SelectedFileViewModel(d, recset.RecordFilePerChapter)).ToArray();
            this.SelectFile = selectFile;
            this.SelectFolder = selectFolder;

            this.SetPath = new ReactiveCommand<SelectedFileViewModel>();
            this.SetPath.Subscribe(v => DoSetPath(v));

            this.Ok= new ReactiveCommand();
            this.Ok.Subscribe(() => { RequestClose?.Invoke(this, true); });
            this.Cancel = new ReactiveCommand();
            this.Cancel.Subscribe(()=> RequestClose?.Invoke(this, false));
        }


        DefaultSavePath Def { get; }
        Func<string, string> SelectFile { get; }
        Func<string, string> SelectFolder { get; }


        public ReactiveProperty<string> WindowTitle { get; }
        /// <summary>
        /// 録音操作を提供するモデル。
        /// </summary>
        public IRecordingSetting RecordSetting { get; }

        /// <summary>
        /// 選択できる文書のViewModel。
        /// </summary>
        public SelectedFileViewModel[] Items { get; }

        /// <summary>
        /// [ファイル指定]ボタンのコマンド。
        /// </summary>
        public ReactiveCommand<SelectedFileViewModel> SetPath { get; }
        public ReactiveCommand Ok { get; }
        public ReactiveCommand Cancel { get; }


        /// <summary>
        /// Disabled rows are dropped, so with every row disabled the result is an empty array; the
        /// remaining rows keep the order of defs.
        /// </summary>
        public RecordingFile[] GetResult()
        {
            return this.Items
                .Where(v => v.IsEnabled)
                .Select(v => v.ToRecordingFile())
                .ToArray();
        }


        /// <summary>
        /// Per-chapter rows pick a folder and other rows pick a file. A null return leaves Path
        /// untouched, so a cancelled picker keeps the previous path.
        /// </summary>
        private void DoSetPath(SelectedFileViewModel v)
        {
            if (v.IsPerChapter)
            {
                var path = this.SelectFolder(v.Path);
                if (path != null) v.Path = path;
            }
            else
            {
                var path = this.SelectFile(v.Path);
                if (path != null) v.Path = path;
            }
        }
    }


    /// <summary>
    /// One document row: its file name, whether to record it, per-chapter mode and output path. The
    /// wrapped def supplies the default folder and file and the document placed in ToRecordingFile.
    /// </summary>
    public class SelectedFileViewModel : INotifyPropertyChanged
    {
        readonly DefaultSavePath def;
        bool _IsEnabled;
        bool _IsPerChapter;
        string _Path;


        public SelectedFileViewModel(DefaultSavePath def, bool perChapter)
        {
            this.def = def;
            FileName = def.DocFile.FileName;
            _IsEnabled = true;
            _IsPerChapter = perChapter;
            // Path starts at the default folder in per-chapter mode, otherwise at the default
            // file.
            _Path = perChapter ? def.GetFolder() : def.GetFile();
        }

        /// <summary>
        /// XAML Designer 用のコンストラクタ。
        /// </summary>
        public SelectedFileViewModel()
        {
            this.def = null;
            FileName = "";
            _IsEnabled = true;
            _IsPerChapter = false;
            _Path = "";
        }



        public string FileName { get; private set; }


        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { SetField(ref this._IsEnabled, value); }
        }


        public bool IsPerChapter
        {
            get { return _IsPerChapter; }
            set
            {
                // The path is reset only on a real change, because SetField returns false for an
                // equal value. Switching modes discards any path the user chose; for example,
                // turning per-chapter on replaces a picked file with def.GetFolder().
                if (SetField(ref this._IsPerChapter, value))
                {
                    if (_IsPerChapter)
                    {
                        Path = def.GetFolder();
                    }
                    else
                    {
                        Path = def.GetFile();
                    }
                }
            }
        }


        public string Path
        {
            get { return _Path; }
            set { SetField(ref this._Path, value); }
        }


        /// <summary>
        /// このViewModel で指定された入力・出力を表す
        /// <see cref="RecordingFile"/>。
        /// </summary>
        public RecordingFile ToRecordingFile()
        {
            // Exactly one of OutFolder or OutFile is filled, chosen by IsPerChapter; the other is
            // left at its default.
            var result = new RecordingFile
            {
                File = this.def.DocFile,
                IsPerChapter = this.IsPerChapter,
            };
            if (this.IsPerChapter)
                result.OutFolder = this.Path;
            else
                result.OutFile = this.Path;
            return result;
        }


        /// <summary>
        /// An enabled per-chapter row for doc.txt with path C:\out gives "doc.txt, チャプターごとに録音, 保存先,
        /// C:\out". A disabled row gives "doc.txt, 録音しない".
        /// </summary>
        public override string ToString()
        {
            var s = new StringBuilder();
            s.Append(this.FileName);
            s.Append(", ");
            // 録音対象にした
            if (this.IsEnabled)
            {
                if (IsPerChapter)
                {
                    s.Append("チャプターごとに録音");
                    s.Append(", ");
                }
                s.Append("保存先");
                s.Append(", ");
                s.Append(this.Path);
            }
            else
            {
                s.Append("録音しない");
            }

            return s.ToString();
        }


        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Skips the assignment and the notification when the value is equal. It returns true only
        /// when it stores a new value, which IsPerChapter relies on.
        /// </summary>
        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            this.RaisePropertyChanged(name);
            return true;
        }

        protected virtual void RaisePropertyChanged([CallerMemberName] string name = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        #endregion
    }
}
