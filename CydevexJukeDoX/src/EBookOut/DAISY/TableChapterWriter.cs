/*
 * Writes one table chapter into a DAISY book. Rows and cells go into the chapter's XHTML, and each
 * cell's text is synthesized, spanned and linked from a SMIL entry. An NCC heading then points at
 * the first cell's SMIL entry. Text is voiced with everything this writer synthesized before as
 * context, and SaveFirst and Save each build the whole table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Documents.Chapter;

namespace Cydevex.JukeDoX.EBookOut.DAISY
{
    class TableChapterWriter : IChapterWriter
    {
        private readonly JDXChapter chapter;
        private readonly IDaisyPackage packager;

        private string Synthed { get; set; } = "";

        public TableChapterWriter(JDXChapter chapter,DaisyNcc ncc,DaisyXHtml xhtml, DaisySmil smil, IDaisyPackage packager)
        {
            this.chapter = chapter;
            this.Ncc = ncc;
            this.XHtml = xhtml;
            this.Smil = smil;
            this.packager = packager;
            

            // The table is added as soon as the writer exists, before either save method runs.
            TableId = XHtml.AddTable();
        }

        private DaisyNcc Ncc { get; }
        private DaisyXHtml XHtml { get; }
        private DaisySmil Smil { get; }
        private string TableId { get; }



        public void SaveFirst(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            // ToArray forces the lazy sequences, creating every row, cell, span, clip and SMIL
            // entry in order. With no cells firstId is null and the href becomes a bare
            // smil1.smil#.
            var firstId = chapter.Table.Cells.SelectMany(r => CreateTableRow(r, TableId)).ToArray().FirstOrDefault();

            Ncc.AddTitleChapter(chapter.Name, Smil.FileName + "#" + firstId);
        }

        public void Save(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            var firstId = chapter.Table.Cells.SelectMany(r => CreateTableRow(r, TableId)).ToArray().FirstOrDefault();

            // Level 0 becomes h1 in AddChapter, but without the title class SaveFirst gets.
            Ncc.AddChapter(0, chapter.Name, Smil.FileName + "#" + firstId);

        }

        /// <summary>
        /// The tr is added when the outer SelectMany reaches this row, before its cells, so each
        /// row's cells land under it.
        /// </summary>
        private IEnumerable<string> CreateTableRow(IList<JDXTableCell> tablerow, string table)
        {
            var tr = XHtml.AddTableRow(table);
            

            return tablerow.SelectMany(c => CreateTableCell(c, tr));
        }

        private IEnumerable<string> CreateTableCell(JDXTableCell cell, string tr)
        {
            var td = XHtml.AddTableData(tr);
            
                return CreateContents(cell, td);
        }

        private IEnumerable<string> CreateContents(JDXTableCell cell, string container)
        {
            yield return CreateTextContent(cell.Text, container);
        }


        /// <summary>
        /// Merges runs of text into one string, yielded before an image that follows; other content
        /// types only end the run, and whitespace-only runs are dropped. Example: text a, text b,
        /// image X yields "ab" then X.
        /// </summary>
        public IEnumerable<object> Switch(IEnumerable<Content> contents)
        {
            var sb = new StringBuilder();
            foreach (var c in contents)
            {
                if (c.ContentType == ContentType.Text)
                {
                    sb.Append(c.Text);
                }
                else if (c.ContentType == ContentType.Image)
                {
                    var t = sb.ToString();
                    if (!String.IsNullOrWhiteSpace(t))
                        yield return t;
                    sb.Clear();
                    yield return c.Image;
                }
                else
                {
                    var t = sb.ToString();
                    if (!String.IsNullOrWhiteSpace(t))
                        yield return t;
                    sb.Clear();
                }
            }
            var last = sb.ToString();
            if (!String.IsNullOrWhiteSpace(last))
                yield return last;
        }

        /// <summary>
        /// Audio is made before Synthed grows, so the context is only earlier text; returns the id
        /// of the SMIL entry for the new span.
        /// </summary>
        private string CreateTextContent(string text, string containerId)
        {
            var info = packager.SaveAudio(text, Synthed);

            var span = XHtml.AddSpan(text, containerId);
            Synthed += text;
            var src = XHtml.FileName + "#" + span;
            return Smil.Add(src, info);
        }

        private void CreateImageContent(Uri image, string containerId)
        {
            var source = packager.SaveResource(image);
            XHtml.AddImage(source, containerId);
        }

    }
}
