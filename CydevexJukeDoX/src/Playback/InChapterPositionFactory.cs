/*
 * Builds the in-chapter position for each playback mode (whole document, selected chapter, table
 * cell, caret and selection), with every mode sharing one text splitter.
 */
using Cydevex.Voices;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Playback
{
    class InChapterPositionFactory
    {
        public InChapterPositionFactory(ITextSplitter spl, IPlaybackSetting setting)
        {
            splitter = spl;
            this.setting = setting;
        }
        
        private readonly ITextSplitter splitter;
        private readonly IPlaybackSetting setting;

        public IInChapterPosition CreateForAllDoc(DocumentFile file, JDXChapter chapter)
        {
            return new SectionInChapterPosition(file, chapter, splitter);
        }

        /// <summary>
        /// Table chapters get the table-aware walker, and only the table walkers also receive the
        /// playback settings; other chapters are read as plain sections.
        /// </summary>
        public IInChapterPosition CreateForSelectedChapter(DocumentFile file, JDXChapter chapter)
        {
            if (chapter.IsTableChapter)
            {
                return new TableSectionInChapterPosition(file, chapter, splitter, setting);
            }
            else
            {
                return new SectionInChapterPosition(file, chapter, splitter);
            }
        }

        /// <summary>
        /// Unlike CreateForSelectedChapter, this uses the table walker without checking
        /// IsTableChapter.
        /// </summary>
        public IInChapterPosition CreateForCell(DocumentFile file, JDXChapter chapter)
        {
            return new TableSectionInChapterPosition(file, chapter, splitter, setting);
        }

        public IInChapterPosition CreateForCaret(ParagraphOffset po, DocumentFile file, JDXChapter chapter)
        {
            return new CaretInChapterPosition(po, file, chapter, splitter);
        }

        /// <summary>
        /// Selection reading takes only a range and a file, with no chapter.
        /// </summary>
        public IInChapterPosition CreateForSelection(DocumentRange dr, DocumentFile file)
        {
            return new SelectionInChapterPosition(dr, file, splitter);
        }
    }
}
