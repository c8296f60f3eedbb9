using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Cydevex.JukeDoX.Documents;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Cydevex.JukeDoX.FileList
{
    public class DocumentFile : INotifyPropertyChanged
    {
        /// <summary>
        /// FileName is taken once from FilePath (for example "C:\docs\a.epub" gives "a.epub"), and
        /// neither value changes afterwards, so neither ever raises PropertyChanged.
        /// </summary>
        public DocumentFile(string filePath)
        {
            FilePath = filePath;
            FileName = Path.GetFileName(FilePath);
        }

        public string FilePath { get; }
        public string FileName { get; }

        /// <summary>
        /// Checks the disk on every read, so the result can change without any notification. A
        /// folder document (an unpacked EPUB) exists while its folder does.
        /// </summary>
        public bool IsExists => File.Exists(FilePath) || Directory.Exists(FilePath);

        /// <summary>
        /// Change notification for Document fires only when the new value differs from the current
        /// one under the default equality comparer.
        /// </summary>
        private DocumentData _Document;
        public DocumentData Document
        {
            get { return _Document; }
            set { SetField(ref _Document, value); }
        }

        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set { SetField(ref _IsSelected, value); }
        }
        private bool _IsTemp;
        public bool IsTemp
        {
            get { return _IsTemp; }
            // Info's text includes a line for this flag, so a real change also notifies Info;
            // IsEditting and IsLoading do the same.
            set { if (SetField(ref _IsTemp, value)) RaisePropertyChanged(nameof(Info)); }
        }
        private bool _Editting;
        public bool IsEditting
        {
            get { return _Editting; }
            set { if (SetField(ref _Editting, value)) RaisePropertyChanged(nameof(Info)); }
        }
        private bool _Loading;
        public bool IsLoading
        {
            get { return _Loading; }
            set { if (SetField(ref _Loading, value)) RaisePropertyChanged(nameof(Info)); }
        }
        /// <summary>
        /// Unlike the three flags above, this flag and HasLoadingInfo add nothing to Info's text
        /// and raise only their own name.
        /// </summary>
        private bool _HasLoadingError;
        public bool HasLoadingError
        {
            get { return _HasLoadingError; }
            set { SetField(ref _HasLoadingError, value); }
        }
        private bool _HasLoadingInfo;
        public bool HasLoadingInfo
        {
            get { return _HasLoadingInfo; }
            set { SetField(ref _HasLoadingInfo, value); }
        }
        private string _Info;
        public string Info
        {
            get
            {
                // Builds the text fresh on each read: the path first, then a fixed line for each
                // set flag in the order loading, temp, editing, then the stored text. With only
                // IsTemp set and no stored text, the result is two lines, because Trim drops the
                // trailing newline.
                var s = new StringBuilder();
                s.AppendLine(FilePath);
                if (IsLoading) s.AppendLine("読み込み中");
                if (IsTemp) s.AppendLine("一時ファイル(終了時削除)");
                if (IsEditting) s.AppendLine("編集中(保存時上書き)");
                s.Append(_Info);
                return s.ToString().Trim();
            }
            // Only the extra text is stored; the flag lines are never kept in _Info.
            set { SetField(ref _Info, value); }
        }
        public override string ToString()
        {
            return FileName;
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetField<T>(ref T field, T value,
            [CallerMemberName] string name = "")
        {
            // On equal values nothing is stored or raised and false is returned; callers use the
            // result to decide whether to notify Info too.
            if (EqualityComparer<T>.Default.Equals(field, value)) { return false; }
            field = value;
            RaisePropertyChanged(name);
            return true;
        }
        protected virtual void RaisePropertyChanged(
            [CallerMemberName] string name = "")
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
