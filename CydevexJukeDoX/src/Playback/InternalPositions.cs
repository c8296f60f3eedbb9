/*
 * Keeps the playback cursor over two flat sequences: the files chosen for playback and the
 * chapters of one file. Each position holds a list that is fixed at construction, plus an index.
 * Its Move and Seek methods shift that index and raise a changed event carrying
 * PositionChangedEventArgs. The event's flag says whether the next, finer-grained position should
 * begin at its end; it is set when jumping to the last file, or to a previous or the last chapter.
 * Moves that hit a boundary clamp the index and return false without raising the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Playback
{
    #region File

    /// <summary>
    /// Walks the selected files whose Document is not null, either in collection order or shuffled
    /// with the starting file first.
    /// </summary>
    sealed class FilePlaybackPosition : IFilePosition
    {
        readonly DocumentFileCollection files;

        /// <summary>
        /// Playback order, built once; the move methods still check each entry's Document and skip
        /// entries where it is null.
        /// </summary>
        readonly List<DocumentFile> list;
        /// <summary>
        /// Index into list; Seek sets it to -1 for a file that is not in the list.
        /// </summary>
        int index;
        public FilePlaybackPosition(DocumentFile file, DocumentFileCollection files, IPlaybackSetting set)
        {
            this.files = files;
            // In shuffle mode the start file is already at index 0, so index stays 0. Otherwise
            // the position seeks to the file when it is in the filtered list; no handler can be
            // subscribed yet, so that event reaches no one.
            if (set.IsShufflePlay)
                this.list = InitShuffle(file, files, set);
            else
            {
                this.list = files.Where(f => f.Document != null).Where(f => f.IsSelected).ToList();
                if (this.list.Contains(file))
                    Seek(file);
            }
        }
        static List<DocumentFile> InitShuffle(DocumentFile file, DocumentFileCollection files, IPlaybackSetting set)
        {
            var rand = new Random();
            // Pairs each file with a random key and sorts by it; OrderBy is stable, so equal keys
            // keep collection order.
            var shuffled = files.Where(f => f.Document != null).Where(f => f.IsSelected).Select(f => new { File = f, Order = rand.Next() }).OrderBy(i => i.Order).Select(i => i.File).ToList();
            // Moves the start file to the front; it is inserted even when the filters excluded it.
            shuffled.Remove(file);
            shuffled.Insert(0, file);
            return shuffled;
        }
        public event EventHandler<PositionChangedEventArgs> FilePositionChanged;
        public DocumentFile Current => list[index];
        public IList<DocumentFile> Files => list;

        /// <summary>
        /// With an empty list this is -1, so Current has no entry to read.
        /// </summary>
        int MaxIndex => list.Count - 1;
        /// <summary>
        /// Scans forward from index to the first entry with a Document; past the end it clamps
        /// index to the last entry and reports false.
        /// </summary>
        bool Increment()
        {
            while (true)
            {
                if (index > MaxIndex)
                {
                    index = MaxIndex;
                    return false;
                }

                if (this.list[index].Document != null)
                    return true;

                index++;
            }
        }
        /// <summary>
        /// Mirror of Increment: it scans backward and clamps to 0.
        /// </summary>
        bool Decrement()
        {
            while (true)
            {
                if (index < 0)
                {
                    index = 0;
                    return false;
                }

                if (this.list[index].Document != null)
                    return true;

                index--;
            }
        }
        public bool MoveNext()
        {
            // Already on the last entry, so there is no move and no event. If every later entry
            // lacks a Document, Increment still leaves index on the last entry: with 3 files at
            // index 0 and files 1 and 2 documentless, index ends at 2 and false is returned.
            if (this.index >= MaxIndex)
            {
                this.index = MaxIndex;
                return false;
            }

            index++;
            if (Increment())
            {
                FilePositionChanged?.Invoke(this, new PositionChangedEventArgs(false));
                return true;
            }
            return false;
        }
        public bool MovePrev()
        {
            // Index is negative only after a Seek to an absent file. From index 0, index-- gives
            // -1 and Decrement clamps it back to 0, returning false.
            if (this.index < 0)
            {
                index = 0;
                return false;
            }

            index--;
            if (Decrement())
            {
                FilePositionChanged?.Invoke(this, new PositionChangedEventArgs(false));
                return true;
            }
            return false;
        }
        /// <summary>
        /// Raises the event whenever any entry has a Document, even when index was already 0.
        /// </summary>
        public bool MoveToStart()
        {
            index = 0;
            if (Increment())
            {
                FilePositionChanged?.Invoke(this, new PositionChangedEventArgs(false));
                return true;
            }
            return false;
        }
        public bool MoveToEnd()
        {
            index = MaxIndex;
            if (Decrement())
            {
                // Passes true, marking that the sub-item should move to its end.
                FilePositionChanged?.Invoke(this, new PositionChangedEventArgs(true));
                return true;
            }
            return false;
        }
        /// <summary>
        /// IndexOf gives -1 when the file is absent; the event is raised regardless.
        /// </summary>
        public void Seek(DocumentFile file)
        {
            this.index = this.list.IndexOf(file);
            FilePositionChanged?.Invoke(this, new PositionChangedEventArgs(false));
        }
    }
    #endregion

    #region Chapter
    /// <summary>
    /// Steps through every chapter of one document as a flat list taken from GetAllChapters.
    /// </summary>
    internal sealed class ChapterPlaybackPosition : IChapterPosition
    {
        readonly List<JDXChapter> chapters;
        int index;

        public event EventHandler<PositionChangedEventArgs> ChapterPositionChanged;
        public DocumentFile File { get; }
        public JDXChapter Current => chapters[index];

        int MaxIndex => chapters.Count - 1;

        public ChapterPlaybackPosition(DocumentFile file, IPlaybackSetting setting)
        {
            File = file;
            chapters = file.Document.ChapterTree.GetAllChapters().ToList();
            index = 0;
        }
        public ChapterPlaybackPosition(DocumentFile file, JDXChapter chapter, IPlaybackSetting setting)
        {
            File = file;
            // A null or dummy-root chapter means the whole document, starting at the first
            // chapter; a chapter that is not in the list gives index -1.
            if (chapter == null || chapter == file.Document.DummyRootChapter)
            {
                chapters = file.Document.ChapterTree.GetAllChapters().ToList();
                index = 0;
                return;
            }

            chapters = file.Document.ChapterTree.GetAllChapters().ToList();
            index = chapters.IndexOf(chapter);
        }
        public ChapterPlaybackPosition(ParagraphOffset po, DocumentFile file, JDXChapter chapter, IPlaybackSetting setting)
        {
            File = file;
            if (chapter == null || chapter == file.Document.DummyRootChapter)
            {
                chapters = file.Document.ChapterTree.GetAllChapters().ToList();
                // Starts in the chapter holding the caret paragraph, or in the first chapter if no
                // chapter contains it.
                index = Math.Max(0, chapters.FindIndex(c => c.ChapterSync.Paragraphs.Contains(po.Paragraph)));
                return;
            }

            chapters = file.Document.ChapterTree.GetAllChapters().ToList();
            index = chapters.IndexOf(chapter);
        }

        /// <summary>
        /// Unlike the file moves, these raise the event only when index actually changes.
        /// </summary>
        public bool MoveNext()
        {
            if (index < MaxIndex)
            {
                index++;
                ChapterPositionChanged?.Invoke(this, new PositionChangedEventArgs(false));
                return true;
            }

            index = MaxIndex;
            return false;
        }
        public bool MovePrev()
        {
            if (index > 0)
            {
                index--;
                // Stepping back passes true, marking that the sub-item should start from its end.
                ChapterPositionChanged?.Invoke(this, new PositionChangedEventArgs(true));
                return true;
            }

            index = 0;
            return false;
        }
        public bool MoveToStart()
        {
            if (index != 0)
            {
                index = 0;
                ChapterPositionChanged?.Invoke(this, new PositionChangedEventArgs(false));
                return true;
            }

            return false;
        }
        public bool MoveToEnd()
        {
            if (index != MaxIndex)
            {
                index = MaxIndex;
                ChapterPositionChanged?.Invoke(this, new PositionChangedEventArgs(true));
                return true;
            }

            return false;
        }
        /// <summary>
        /// An absent chapter falls back to the first one; the event is raised even when index is
        /// unchanged.
        /// </summary>
        public void Seek(JDXChapter chapter)
        {
            this.index = this.chapters.IndexOf(chapter);
            if (index < 0)
                index = 0;
            ChapterPositionChanged?.Invoke(this, new PositionChangedEventArgs(false));
        }

    }
    #endregion
}
