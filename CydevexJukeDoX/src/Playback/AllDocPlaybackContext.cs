/*
 * Steps through the documents of a list with three nested positions: a file position, a chapter
 * position over the current file, and an in-chapter position over the current chapter's text
 * pieces. The file and chapter positions raise change events, and this class answers them by
 * rebuilding the positions beneath. A file change yields a new chapter position and then a new
 * in-chapter position; a chapter change yields only a new in-chapter position. Continue and the
 * Move and Seek methods just drive these positions, and GetTextToRead hands out the current piece
 * of the in-chapter position.
 */
using System.Collections.Generic;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Playback;

namespace Cydevex.JukeDoX.Playback
{
    /// <summary>
    /// Plays every document in the list from its start, chapter by chapter.
    /// </summary>
    class AllDocPlaybackContext : IPlaybackContext
    {
        public AllDocPlaybackContext(DocumentFile file, DocumentFileCollection filelist, IPlaybackSetting set, InChapterPositionFactory f)
        {
            setting = set;
            factory = f;

            FilePos = new FilePlaybackPosition(file, filelist, set);
            // The position objects depend on one another and are built in file, chapter, position
            // order.
            ChapterPos = new ChapterPlaybackPosition(FilePos.Current, setting);
            // Built from the given file rather than FilePos.Current, together with the current
            // chapter of the first chapter position.
            InChapterPos = factory.CreateForAllDoc(file, ChapterPos.Current);

            // Only this first chapter position is hooked here; UpdateChapterPos moves the hook to
            // each replacement.
            FilePos.FilePositionChanged += FilePos_FilePositionChanged;
            ChapterPos.ChapterPositionChanged += ChapterPos_ChapterPositionChanged;
        }

        /// <summary>
        /// A file change replaces the chapter position first, because the new in-chapter position
        /// reads the new chapter.
        /// </summary>
        private void FilePos_FilePositionChanged(object sender, PositionChangedEventArgs e)
        {
            UpdateChapterPos();
            UpdateInChapterPos();
        }

        private void ChapterPos_ChapterPositionChanged(object sender, PositionChangedEventArgs e)
        {
            UpdateInChapterPos();
        }

        private void UpdateChapterPos()
        {
            var f = FilePos.Current;

            if (ChapterPos != null)
            {
                // Unhooks the old chapter position so it cannot rebuild the in-chapter position
                // after it is replaced.
                ChapterPos.ChapterPositionChanged -= ChapterPos_ChapterPositionChanged;
            }

            // The replacement is hooked so that later chapter moves within this file rebuild the
            // in-chapter position.
            ChapterPos = new ChapterPlaybackPosition(f, setting);
            ChapterPos.ChapterPositionChanged += ChapterPos_ChapterPositionChanged;
        }

        private void UpdateInChapterPos()
        {
            // Takes the file from the chapter position rather than FilePos, so file and chapter
            // always belong to the same chapter position.
            InChapterPos = factory.CreateForAllDoc(ChapterPos.File, ChapterPos.Current);
        }

        private readonly IPlaybackSetting setting;
        private readonly InChapterPositionFactory factory;

        /// <summary>
        /// Get-only, so it is never replaced and its subscription from the constructor lasts as
        /// long as this object, unlike ChapterPos and InChapterPos, which are swapped whenever the
        /// level above changes.
        /// </summary>
        private FilePlaybackPosition FilePos { get; }
        private ChapterPlaybackPosition ChapterPos { get; set; }
        private IInChapterPosition InChapterPos { get; set; }

        public DocumentFile TargetDocument
        {
            get { return FilePos.Current; }
        }

        public IList<DocumentFile> TargetDocuments
        {
            get { return FilePos.Files; }
        }

        public JDXChapter TargetChapter
        {
            // The current document's dummy root, standing for the whole document, since this
            // context plays all of its chapters.
            get { return TargetDocument.Document.DummyRootChapter; }
        }

        public IList<JDXChapter> TargetChapters { get; }


        public TextToRead GetTextToRead()
        {
            // Always reads the latest in-chapter position, because the handlers replace
            // InChapterPos when the file or the chapter changes.
            return InChapterPos.Current;
        }

        /// <summary>
        /// Moves to the next piece, then the next chapter, then, when repeat is on, the next file,
        /// wrapping to the first.
        /// </summary>
        public bool Continue()
        {
            if (MoveNextPosition()) { return true; }
            if (MoveNextChapter())
            {
                // After the move to the next chapter, playback restarts at that chapter's first
                // piece.
                MoveStartPosition();
                return true;
            }

            if (setting.RepeatMode != RepeatMode.Off)
            {
                // The result is not checked: with loop set, a failed MoveNext falls back to
                // MoveToStart, and the chapter and piece are then reset. Playback resumes at the
                // start of the next file, or of the first file after the last one.
                MoveNextFile(true);
                MoveStartChapter();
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

            if (loop)
            {
                // Stepping past the last file wraps to the first file; without loop, false is
                // returned.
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
                // Stepping before the first file wraps to the last file.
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
            // The dummy root stands for the whole document, so seeking to it leaves the chapter
            // position unchanged.
            if (TargetChapter == chapter) { return; }
            // Any other chapter is passed to the chapter position of the current file.
            ChapterPos.Seek(chapter);
        }

    }

}
