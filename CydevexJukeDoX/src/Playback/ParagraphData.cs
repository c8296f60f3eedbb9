/*
 * Walks the text segments of a chapter paragraph by paragraph. ChapterData holds the chapter's
 * paragraphs and a cursor index, and it creates each paragraph's IParagraphData through a factory
 * on the first visit and caches it, so a revisited paragraph keeps its last segment position.
 * ParagraphData walks a whole paragraph from a start offset, while LimitedParagraphData walks only
 * the part inside a DocumentRange and shifts positions back to paragraph coordinates. Both build
 * each segment's TextToRead lazily, with its chapter context, file context and document range, and
 * cache it per segment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Documents;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.FileList;
using Cydevex.Voices;
using System.Linq;

namespace Cydevex.JukeDoX.Playback
{
    public class ParagraphData : IParagraphData
    {
        public ParagraphData(ParagraphOffset caret, string chapterContext, string fileContext, ITextSplitter spl)
        {
            this.paragraph = caret.Paragraph;
            this.chapterContext = chapterContext;
            this.fileContext = fileContext;

            // The walker starts at the caret's offset, taken as the length of the paragraph text
            // before the caret.
            this.Texts = new TextWalker(paragraph.GetText(), caret.OffsetText.Length, spl);
            this.Dictionary = new Dictionary<StringWithPosition, TextToRead>();
        }

        public ParagraphData(Paragraph p, string chapterContext, string fileContext, ITextSplitter spl)
        {
            this.paragraph = p;
            this.chapterContext = chapterContext;
            this.fileContext = fileContext;

            this.Texts = new TextWalker(p.GetText(), 0, spl);
            this.Dictionary = new Dictionary<StringWithPosition, TextToRead>();
        }

        private readonly Paragraph paragraph;
        private readonly string chapterContext;
        private readonly string fileContext;

        private TextWalker Texts { get; }
        private Dictionary<StringWithPosition, TextToRead> Dictionary { get; }

        public TextToRead Current
        {
            get
            {
                return Get();
            }
        }

        private TextToRead Get()
        {
            var cur = Texts.Current;

            // A TextToRead entry is built on its first read and reused whenever the walker yields
            // an equal key.
            if (!Dictionary.ContainsKey(cur))
            {
                Add(cur);
            }

            return Dictionary[cur];
        }

        private void Add(StringWithPosition swp)
        {
            var str = paragraph.GetText();
            // The context is the paragraph text before the segment, and the range runs from the
            // segment's start to the next segment's start; for StartIndex 7 and NextStartIndex 13,
            // sub is the first 7 characters and sub2 the first 13.
            var sub = str.Substring(0, swp.StartIndex);
            var sub2 = str.Substring(0, swp.NextStartIndex);

            var cc = chapterContext + sub;
            var fc = fileContext + sub;

            var p1 = new ParagraphOffset(paragraph, sub);
            var p2 = new ParagraphOffset(paragraph, sub2);
            var dr = new DocumentRange(p1, p2);

            Dictionary.Add(swp, new TextToRead(swp.Text, cc, fc, dr));
        }

        public bool MoveNext()
        {
            return Texts.MoveNext();
        }
        public bool MovePrev()
        {
            return Texts.MovePrev();
        }
        public bool MoveEnd()
        {
            return Texts.MoveEnd();
        }
        public bool MoveStart()
        {
            return Texts.MoveStart();
        }
        public void Seek(ParagraphOffset po)
        {
            // Only the offset length is used, so po must point into this paragraph.
            Texts.Seek(po.OffsetText.Length);
        }

    }

    public class LimitedParagraphData : IParagraphData
    {
        public LimitedParagraphData(Paragraph p, DocumentRange dr, string chapterContext, string fileContext, ITextSplitter spl)
        {
            this.paragraph = p;
            this.range = dr;
            this.chapterContext = chapterContext;
            this.fileContext = fileContext;

            this.SelectionOffset = GetSelectionOffset(p, dr);
            this.Texts = Init(p, dr, spl);
            this.Dictionary = new Dictionary<StringWithPosition, TextToRead>();
        }

        private readonly Paragraph paragraph;
        private readonly DocumentRange range;
        private readonly string chapterContext;
        private readonly string fileContext;

        /// <summary>
        /// Holds the number of characters cut from the front of the paragraph: the selection's
        /// start offset when the selection begins here, otherwise 0.
        /// </summary>
        private int SelectionOffset { get; set; }
        private TextWalker Texts { get; }
        private Dictionary<StringWithPosition, TextToRead> Dictionary { get; }

        public TextToRead Current
        {
            get
            {
                return Get();
            }
        }

        private TextToRead Get()
        {
            var cur = Texts.Current;

            if (!Dictionary.ContainsKey(cur))
            {
                Add(cur);
            }

            return Dictionary[cur];
        }

        private int GetSelectionOffset(Paragraph p, DocumentRange dr)
        {
            if (p != dr.From.Paragraph) { return 0; }

            return dr.From.OffsetText.Length;
        }

        private TextWalker Init(Paragraph p, DocumentRange dr, ITextSplitter spl)
        {
            var str = p.GetText();
            // The end is cut before the start because both offsets are counted from the paragraph
            // start. For text "abcdefgh" with From at 2 and To at 6, this gives "abcdef" and then
            // "cdef", whereas the reverse order would keep characters past the selection end.
            if (p == dr.To.Paragraph) { str = str.Substring(0, dr.To.OffsetText.Length); }  
            if (p == dr.From.Paragraph) { str = str.Substring(dr.From.OffsetText.Length); }

            return new TextWalker(str, 0, spl);
        }

        private void Add(StringWithPosition swp)
        {
            var str = paragraph.GetText();
            // Walker positions are relative to the trimmed text, and adding SelectionOffset maps
            // them back, so with From at 2 a segment starting at 0 starts at 2 in the paragraph.
            var index1 = swp.StartIndex + SelectionOffset;
            var index2 = swp.NextStartIndex + SelectionOffset;

            var sub = str.Substring(0, index1);
            var sub2 = str.Substring(0, index2);

            var cc = chapterContext + sub;
            var fc = fileContext + sub;

            var p1 = new ParagraphOffset(paragraph, sub);
            var p2 = new ParagraphOffset(paragraph, sub2);
            var dr = new DocumentRange(p1, p2);

            Dictionary.Add(swp, new TextToRead(swp.Text, cc, fc, dr));
        }

        public bool MoveNext()
        {
            return Texts.MoveNext();
        }
        public bool MovePrev()
        {
            return Texts.MovePrev();
        }
        public bool MoveEnd()
        {
            return Texts.MoveEnd();
        }
        public bool MoveStart()
        {
            return Texts.MoveStart();
        }
        public void Seek(ParagraphOffset po)
        {
            // This is the inverse of the shift in Add: a paragraph offset of 5 with
            // SelectionOffset 2 becomes walker position 3.
            Texts.Seek(po.OffsetText.Length - SelectionOffset);
        }

    }

    public class ChapterData
    {
        public ChapterData(JDXChapter chapter, IParagraphDataFactory pFact)
        {
            this.pFactory = pFact;
            this.Paragraphs = chapter.ChapterSync.Paragraphs.ToArray();
            this.Index = 0;
            this.Dict = new Dictionary<Paragraph, IParagraphData>();
        }

        private readonly IParagraphDataFactory pFactory;

        private Paragraph[] Paragraphs { get; }
        private int Index { get; set; }
        private Dictionary<Paragraph, IParagraphData> Dict { get; }
        
        public IParagraphData Current
        {
            get
            {
                return Get();
            }
        }

        private IParagraphData Get()
        {
            // Null when the chapter has no paragraphs or the index is outside them: past the end,
            // or -1 after seeking a paragraph the chapter lacks.
            if (Paragraphs.Length < 1)
            {
                return null;
            }

            if (Index < 0 || Index >= Paragraphs.Length)
            {
                return null;
            }

            var p = Paragraphs[Index];
            if (!Dict.ContainsKey(p))
            {
                Add(p);
            }

            return Dict[p];
        }

        private void Add(Paragraph p)
        {
            Dict.Add(p, pFactory.Cteate(p));
        }

        public bool MoveNext()
        {
            var ind = Index + 1;
            if (ind >= Paragraphs.Length)
            {
                // Running off the end parks Index at Length, one past the last paragraph, so
                // Current is null and a following MovePrev returns to the last paragraph.
                Index = Paragraphs.Length;
                return false;
            }

            Index = ind;
            return true;
        }

        public bool MovePrev()
        {
            var ind = Index - 1;
            if (ind < 0)
            {
                // At the first paragraph the index stays at 0 rather than going negative.
                Index = 0;
                return false;
            }

            Index = ind;
            return true;
        }

        public bool MoveEnd()
        {
            // With no paragraphs this sets Index to -1 yet still returns true, and Current is then
            // null.
            Index = Paragraphs.Length - 1;
            return true;
        }

        public bool MoveStart()
        {
            Index = 0;
            return true;
        }

        public void Seek(Paragraph p)
        {
            // If p is absent, FirstOrDefault yields null and IndexOf returns -1, which leaves no
            // current paragraph.
            Index = Array.IndexOf(Paragraphs, Paragraphs.FirstOrDefault(t => t == p));
        }

    }

}
