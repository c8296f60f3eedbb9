/*
 * Starts reading at a caret and advances through three nested positions: the file, the chapter
 * within that file, and the segment within that chapter. A file change rebuilds the chapter
 * position for the new file and then the in-chapter position, and a chapter change rebuilds only
 * the in-chapter position, so the event handlers keep the lower levels in step with the upper
 * ones. The in-chapter position is always rebuilt from the original caret offset, which places
 * reading at the caret only where the chapter contains the caret paragraph.
 */
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.ChapterList;

namespace Cydevex.JukeDoX.Playback
{
    class FromCaretPlaybackContext : IPlaybackContext
    {
        public FromCaretPlaybackContext(ParagraphOffset po, DocumentFile file, JDXChapter chapter, DocumentFileCollection files, IPlaybackSetting setting, InChapterPositionFactory f)
        {
            this.setting = setting;
            this.factory = f;

            this.caretFile = file;
            this.caretChapter = chapter;
            this.po = po;

            FilePos = new FilePlaybackPosition(file, files, setting);
            ChapterPos = new ChapterPlaybackPosition(po, file, chapter, setting);
            // The chapter passed here is the one ChapterPos resolved from the caret, not the raw
            // chapter argument.
            InChapterPos = factory.CreateForCaret(po, file, ChapterPos.Current);

            FilePos.FilePositionChanged += FilePos_FilePositionChanged;
            ChapterPos.ChapterPositionChanged += ChapterPos_ChapterPositionChanged;
        }

        private void FilePos_FilePositionChanged(object sender, PositionChangedEventArgs e)
        {
            UpdateChapterPos();
            UpdatenInChapterPos();
        }

        private void ChapterPos_ChapterPositionChanged(object sender, PositionChangedEventArgs e)
        {
            UpdatenInChapterPos();
        }

        private void UpdateChapterPos()
        {
            var f = FilePos.Current;

            if (ChapterPos != null)
            {
                // Detaching from the replaced ChapterPos keeps it from rebuilding InChapterPos
                // after it has been dropped.
                ChapterPos.ChapterPositionChanged -= ChapterPos_ChapterPositionChanged;
            }

            ChapterPos = new ChapterPlaybackPosition(f, setting);
            ChapterPos.ChapterPositionChanged += ChapterPos_ChapterPositionChanged;
        }

        private void UpdatenInChapterPos()
        {
            // For a chapter lacking the caret paragraph, ChapterData.Seek yields index -1, so
            // Current is null until the first MoveNext, which lands on the chapter's first
            // paragraph at its start.
            InChapterPos = factory.CreateForCaret(po, FilePos.Current, ChapterPos.Current);

        }

        private readonly IPlaybackSetting setting;
        private readonly DocumentFile caretFile;
        private readonly JDXChapter caretChapter;
        private readonly ParagraphOffset po;
        private readonly InChapterPositionFactory factory;

        private FilePlaybackPosition FilePos { get; }
        private ChapterPlaybackPosition ChapterPos { get; set; }
        private IInChapterPosition InChapterPos { get; set; }

        public DocumentFile TargetDocument
        {
            get { return FilePos.Current; }
        }

        public System.Collections.Generic.IList<DocumentFile> TargetDocuments
        {
            get { return FilePos.Files; }
        }

        public JDXChapter TargetChapter
        {
            get
            {
                // In the caret's own file, a missing caret chapter or the dummy root means the
                // whole document is the target, so the dummy root is reported instead of
                // ChapterPos.Current.
                if (caretFile == TargetDocument)
                {
                    if (caretChapter == null)
                    {
                        return TargetDocument.Document.DummyRootChapter;
                    }
                    else if (caretChapter == TargetDocument.Document.DummyRootChapter)
                    {
                        return TargetDocument.Document.DummyRootChapter;
                    }
                }

                return ChapterPos.Current;
            }
        }

        public TextToRead GetTextToRead()
        {
            return InChapterPos.Current;
        }

        /// <summary>
        /// Steps to the next segment; once the chapter is exhausted, it advances ChapterPos and
        /// resets reading to the start of the chapter it reaches. It returns false only when
        /// neither step succeeds.
        /// </summary>
        public bool Continue()
        {
            if (MoveNextPosition()) { return true; }
            if (MoveNextChapter())
            {
                MoveStartPosition();
                return true;
            }

            return false;
        }

        public bool MoveNextFile(bool loop)
        {
            if (this.FilePos.MoveNext())
            {
                return true;
            }

            // With loop set, running off the last file wraps to the first, and MovePrevFile wraps
            // the other way.
            if (loop)
            {
                return this.FilePos.MoveToStart();
            }

            return false;
        }
        public bool MoveNextChapter()
        {
            return this.ChapterPos.MoveNext();
        }
        public bool MoveNextPosition()
        {
            return this.InChapterPos.MoveNext();
        }

        public bool MovePrevFile(bool loop)
        {
            if (this.FilePos.MovePrev())
            {
                return true;
            }

            if (loop)
            {
                return this.FilePos.MoveToEnd();
            }

            return false;
        }
        public bool MovePrevChapter()
        {
            return this.ChapterPos.MovePrev();
        }
        public bool MovePrevPosition()
        {
            return this.InChapterPos.MovePrev();
        }

        public bool MoveStartFile()
        {
            return this.FilePos.MoveToStart();
        }
        public bool MoveLastFile()
        {
            return this.FilePos.MoveToEnd();
        }
        public bool MoveStartChapter()
        {
            return this.ChapterPos.MoveToStart();
        }
        public bool MoveLastChapter()
        {
            return this.ChapterPos.MoveToEnd();
        }
        public bool MoveStartPosition()
        {
            return this.InChapterPos.MoveToStart();
        }
        public bool MoveLastPosition()
        {
            return this.InChapterPos.MoveToEnd();
        }

        public void SeekToFile(DocumentFile file)
        {
            this.FilePos.Seek(file);
        }
        public void SeekToChapter(JDXChapter chapter)
        {
            // Returns early when the chapter already matches what TargetChapter reports, so in the
            // caret file a seek to the dummy root changes nothing.
            if (TargetChapter == chapter) { return; }
            ChapterPos.Seek(chapter);
        }
    }
}
