/*
 * Walks the paragraphs of a text selection one at a time for playback. The paragraph array is
 * built once from the document's flow. The IParagraphData for a paragraph is made by the factory
 * only when Current first reaches it, and is then reused from Dict. The move methods shift Index
 * and clamp it, and Current returns null whenever Index is outside the array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Playback
{
    public class SelectionData
    {
        private readonly IParagraphDataFactory pFactory;
        public SelectionData(DocumentFile file, DocumentRange dr, IParagraphDataFactory pFact)
        {
            this.pFactory = pFact;
            Paragraphs = Init(file, dr).ToArray();
            Index = 0;
            Dict = new Dictionary<Paragraph, IParagraphData>();

            // Yields paragraphs from From through To inclusive, in document order. If To comes
            // before From or is not found, it runs to the document end; if From is not found,
            // nothing is yielded.
            IEnumerable<Paragraph> Init(DocumentFile f, DocumentRange r)
            {
                var inSelection = false;
                foreach (var p in f.Document.FlowDocumentSync.GetParagraphs())
                {
                    if (p == r.From.Paragraph)
                        inSelection = true;

                    if (inSelection)
                        yield return p;

                    if (p == r.To.Paragraph)
                        inSelection = false;
                }
            }
        }
        private Paragraph[] Paragraphs { get; }
        private int Index { get; set; } = 0;
        private Dictionary<Paragraph, IParagraphData> Dict { get; }
        public IParagraphData Current => Get();
        private IParagraphData Get()
        {
            if (this.Paragraphs.Length < 1)
                return null;

            // MoveNext parks Index at Length past the last item, and Seek gives -1 for a paragraph
            // outside the selection, so Current reads null there instead of throwing.
            if (this.Index < 0 || this.Index >= this.Paragraphs.Length)
                return null;

            var t = this.Paragraphs[this.Index];

            // Caches the result, so the factory runs at most once per paragraph.
            if (!this.Dict.ContainsKey(t))
                Add(t);

            return this.Dict[t];
        }
        private void Add(Paragraph p)
        {
            this.Dict.Add(p, this.pFactory.Cteate(p));
        }
        public bool MoveNext()
        {
            var i = Index + 1;
            if (i >= Paragraphs.Length)
            {
                Index = this.Paragraphs.Length;
                return false;
            }
            Index = i;
            return true;
        }
        /// <summary>
        /// Unlike MoveNext, failing at the start leaves Index on the first item, so Current stays
        /// readable.
        /// </summary>
        public bool MovePrev()
        {
            var i = Index - 1;
            if (i < 0)
            {
                Index = 0;
                return false;
            }
            Index = i;
            return true;
        }
        /// <summary>
        /// On an empty selection this sets Index to -1, which Current turns into null, yet it still
        /// returns true.
        /// </summary>
        public bool MoveEnd()
        {
            Index = Paragraphs.Length - 1;
            return true;
        }
        public bool MoveStart()
        {
            Index = 0;
            return true;
        }
        /// <summary>
        /// A paragraph outside the selection gives -1, so Current reads null until the next move;
        /// MoveNext then goes to 0.
        /// </summary>
        public void Seek(Paragraph p)
        {
            this.Index = Array.IndexOf(Paragraphs, this.Paragraphs.FirstOrDefault(i => i == p));
        }
    }
}
