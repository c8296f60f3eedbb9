/*
 * Walks the readable text segments of one chapter from a caret position, two levels deep:
 * ChapterData picks the paragraph, and each paragraph's IParagraphData walks that paragraph's
 * segments. CaretDataFactory builds the per-paragraph walkers lazily. The caret's paragraph gets a
 * walker that starts at the caret offset, and every other paragraph gets one that starts at offset
 * 0. Each walker carries the text that precedes its paragraph in the file and in the chapter as
 * reading context.
 */
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.FileList;
using Cydevex.Voices;
using System.Windows.Documents;
using System.Linq;

namespace Cydevex.JukeDoX.Playback
{
    class CaretInChapterPosition : IInChapterPosition
    {
        public CaretInChapterPosition(ParagraphOffset po, DocumentFile file, JDXChapter chapter, ITextSplitter spl)
        {
            // Seeking the caret paragraph is enough to land on the caret, because the factory
            // creates that paragraph's walker already positioned at the caret offset, so no
            // ParagraphData.Seek is needed here.
            this.ChapterData = new ChapterData(chapter, new CaretDataFactory(po, file, chapter, spl));
            this.ChapterData.Seek(po.Paragraph);
        }

        private ChapterData ChapterData { get; }

        private IParagraphData ParagraphData
        {
            get { return this.ChapterData.Current; }
        }

        public TextToRead Current
        {
            get { return this.ParagraphData?.Current; }
        }

        public event System.EventHandler<PositionChangedEventArgs> InChapterPositionChanged;

        public bool MoveNext()
        {
            if (this.ParagraphData?.MoveNext() ?? false) { return true; }

            if (this.ChapterData.MoveNext())
            {
                // ChapterData caches one walker per paragraph, so a paragraph visited earlier may
                // still sit at its last segment; resetting it to the start stops forward reading
                // from skipping text.
                this.ParagraphData?.MoveStart();
                return true;
            }

            return false;
        }

        public bool MovePrev()
        {
            if (this.ParagraphData?.MovePrev() ?? false) { return true; }

            if (this.ChapterData.MovePrev())
            {
                // The reverse of MoveNext: stepping back into the previous paragraph resumes at
                // its last segment rather than at its cached position.
                this.ParagraphData?.MoveEnd();
                return true;
            }

            return false;
        }

        public bool MoveToEnd()
        {
            if (this.ChapterData.MoveEnd())
            {
                this.ParagraphData?.MoveEnd();
                return true;
            }

            return false;
        }

        public bool MoveToStart()
        {
            if (this.ChapterData.MoveStart())
            {
                this.ParagraphData?.MoveStart();
                return true;
            }

            return false;

        }

        public void Seek(ParagraphOffset po)
        {
            this.ChapterData.Seek(po.Paragraph);
            this.ParagraphData?.Seek(po);
        }
    }

    class CaretDataFactory : IParagraphDataFactory
    {
        private readonly ParagraphOffset caret;
        private readonly JDXChapter chapter;
        private readonly DocumentFile file;
        private readonly ITextSplitter splitter;
        private readonly string fileContext;

        public CaretDataFactory(ParagraphOffset caret, DocumentFile file, JDXChapter chapter, ITextSplitter spl)
        {
            this.caret = caret;
            this.file = file;
            this.chapter = chapter;
            this.splitter = spl;
            fileContext = GetFileContext(file, chapter);
        }

        private static string GetFileContext(DocumentFile file, JDXChapter chapter)
        {
            // Joins the text of every chapter listed before this one in chapter-tree order; if the
            // chapter is absent, TakeWhile keeps all chapters.
            return string.Concat(file.Document.ChapterTree.GetAllChapters().TakeWhile(t => t != chapter).Select(t => t.ToString()).ToArray());
        }

        private static string GetChapterContext(JDXChapter chapter, Paragraph para)
        {
            return string.Concat(chapter.ChapterSync.Paragraphs.TakeWhile(t => t != para).Select(t => t.GetText()).ToArray());
        }

        public IParagraphData Cteate(Paragraph para)
        {
            string cc, fc;
            if (para != caret.Paragraph)
            {
                cc = GetChapterContext(chapter, para);
                fc = fileContext + cc;
                return new ParagraphData(para, cc, fc, splitter);
            }
            else
            {
                var ccc = GetChapterContext(chapter, para);
                var fcc = fileContext + ccc;
                // Only the walker differs for the caret paragraph, which is built from the caret
                // offset so reading starts mid-paragraph; both contexts are computed as for any
                // other paragraph.
                return new ParagraphData(caret, ccc, fcc, splitter);                
            }
        }
    }
}
