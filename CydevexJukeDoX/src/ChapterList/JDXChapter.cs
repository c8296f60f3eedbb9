using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Documents.Chapter;
using Cydevex.JukeDoX.Playback;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Cydevex.JukeDoX.ChapterList
{
    /// <summary>
    /// One chapter of a document: either a section chapter (paragraphs) or a table chapter.
    /// </summary>
    public class JDXChapter : INotifyPropertyChanged
    {
        public string Name { get; set; }

        public ObservableCollection<JDXChapter> Children { get; internal set; } = new ObservableCollection<JDXChapter>();

        private bool _IsSelected;
        /// <summary>
        /// The chapter's check mark, which picks chapters for recording.
        /// </summary>
        public bool IsSelected
        {
            get { return _IsSelected; }
            set { SetField(ref _IsSelected, value); }
        }

        public JDXSection Section { get; set; }
        public JDXTable Table { get; set; }
        public bool IsSectionChapter => Section != null;
        public bool IsTableChapter => Table != null;

        /// <summary>
        /// 0-based heading level.
        /// </summary>
        public int? Level { get; set; }

        internal ITableSetting TableSetting { get; set; }

        private IChapterSync _ChapterSync;
        /// <summary>
        /// The WPF view of the chapter, built on first use, so it belongs to the thread that first
        /// asks for it. Null for a chapter that is neither section nor table.
        /// </summary>
        public IChapterSync ChapterSync => _ChapterSync ?? (_ChapterSync = CreateSync());

        IChapterSync CreateSync()
        {
            if (IsSectionChapter) return new TextChapterSync(Section);
            if (IsTableChapter) return new TableChapterSync(Table, TableSetting);
            return null;
        }

        /// <summary>
        /// This chapter followed by every chapter under it, in tree order.
        /// </summary>
        public IEnumerable<JDXChapter> Descendends()
        {
            return new[] { this }.Concat(Children.SelectMany(c => c.Descendends()));
        }

        /// <summary>
        /// The chapter's plain text from the model: paragraphs, or non-empty table cells row by row,
        /// one per line.
        /// </summary>
        public override string ToString()
        {
            if (IsSectionChapter)
                return string.Join(Environment.NewLine, Section.GetParagraphs().Select(p => p.Text));
            if (IsTableChapter)
                return string.Join(Environment.NewLine, Table.GetAllHorizontal().Select(c => c.Text).Where(t => t != string.Empty));
            return string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            return true;
        }
    }
}
