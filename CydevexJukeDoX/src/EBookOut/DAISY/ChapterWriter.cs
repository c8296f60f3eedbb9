/*
 * Writes one document chapter into a DAISY book's navigation, text and timing files. GetWriter
 * picks a table writer for table chapters and a section writer for all others. The section writer
 * takes the chapter's non-empty paragraphs. The first becomes a heading whose first timing id is
 * registered in the navigation file, and each later one becomes a paragraph inside the chapter's
 * own div. Within each block, adjacent text runs are merged, cut into pieces by the packager's
 * splitter, voiced, and added as a span with a timing entry, while images are saved as resources
 * and placed in the same block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Text;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Documents.Chapter;



namespace Cydevex.JukeDoX.EBookOut.DAISY
{
    static class ChapterWriter
    {
        public static IChapterWriter GetWriter( ChapterList.JDXChapter chapter, DaisyNcc ncc, DaisyXHtml xhtml, DaisySmil smil, IDaisyPackage packager )
        {
            if ( chapter.IsTableChapter )
            {
                return new TableChapterWriter( chapter, ncc, xhtml, smil, packager );
            }
            return new SectionChapterWriter( chapter, ncc, xhtml, smil, packager );
        }
    }



    class SectionChapterWriter : IChapterWriter
    {
        readonly ChapterList.JDXChapter chapter;
        readonly IDaisyPackage packager;

        /// <summary>
        /// Text already voiced by this writer, passed to SaveAudio as the preceding context and
        /// extended after each piece.
        /// </summary>
        string Synthed { get; set; } = "";



        public SectionChapterWriter( ChapterList.JDXChapter chapter, DaisyNcc ncc, DaisyXHtml xhtml, DaisySmil smil, IDaisyPackage packager )
        {
            this.chapter    = chapter;
            this.Ncc        = ncc;
            this.XHtml      = xhtml;
            this.Smil       = smil;
            this.packager   = packager;
            // The div is created once per writer, so every heading and paragraph of this chapter
            // lands in the same div.
            this.Div        = XHtml.AddDiv();
        }


        DaisyNcc  Ncc          { get; }
        DaisyXHtml     XHtml        { get; }
        DaisySmil Smil         { get; }
        string         Div          { get; }


        /// <summary>
        /// Same steps as Save; the only difference is that the heading is registered with
        /// AddTitleChapter and carries no level.
        /// </summary>
        public void SaveFirst( CancellationToken token )
        {
            var contents = chapter.Section.GetParagraphs()
                             .Where( a => a.Any() )
                             .ToArray();

            // A chapter with no non-empty paragraph still gets an empty heading, so its navigation
            // entry has a target.
            if ( contents.Length < 1 )
            {
                token.ThrowIfCancellationRequested();
                var id = AddHeadding( Enumerable.Empty<Content>() );
                Ncc.AddTitleChapter( chapter.Name, $"{Smil.FileName}#{id}" );
                return;
            }

            for ( int i = 0; i < contents.Length; i++ )
            {
                if ( i == 0 )
                {
                    token.ThrowIfCancellationRequested();
                    var id = AddHeadding( contents[ 0 ] );
                    Ncc.AddTitleChapter( chapter.Name, $"{Smil.FileName}#{id}" );
                    continue;
                }
                token.ThrowIfCancellationRequested();
                AddParagraph( contents[ i ] );
            }
        }

        public void Save( CancellationToken token )
        {
            var contents = chapter.Section.GetParagraphs()
                             .Where( a => a.Any() )
                             .ToArray();

            if ( contents.Length < 1 )
            {
                token.ThrowIfCancellationRequested();
                var id = AddHeadding( Enumerable.Empty<Content>() );
                // A chapter without a level is listed at level 0.
                Ncc.AddChapter( chapter.Level ?? 0, chapter.Name, $"{Smil.FileName}#{id}" );
                return;
            }

            for ( int i = 0; i < contents.Length; i++ )
            {
                if ( i == 0 )
                {
                    token.ThrowIfCancellationRequested();
                    var id = AddHeadding( contents[ 0 ] );
                    Ncc.AddChapter( chapter.Level ?? 0, chapter.Name, $"{Smil.FileName}#{id}" );
                    continue;
                }
                token.ThrowIfCancellationRequested();
                AddParagraph( contents[ i ] );
            }
        }


        string AddHeadding( IEnumerable<Content> contents )
        {
            // Levelled chapters get a heading element at that level; others fall back to a plain
            // paragraph.
            if ( chapter.Level.HasValue )
            {
                var headding = XHtml.AddHeadding( chapter.Level.Value, Div );
                // ToArray runs the whole lazy sequence so every piece and image is written; the
                // first SMIL id becomes the navigation link target.
                return CreateContents( contents, headding )
                        .ToArray()
                        .FirstOrDefault();
            }

            {
                var paragraph = XHtml.AddParagraph( Div );
                return CreateContents( contents, paragraph )
                        .ToArray()
                        .FirstOrDefault();
            }
        }

        void AddParagraph( IEnumerable<Content> contents )
        {
            var paragraph = XHtml.AddParagraph( Div );

            // The ids are not needed, but ToArray is what makes the lazy iterator write the
            // content; without it nothing would be added.
            CreateContents( contents, paragraph )
                .ToArray();
        }

        IEnumerable<string> CreateContents( IEnumerable<Content> contents, string container )
        {
            // With no non-blank text, an empty text piece comes first so the block still gets a
            // span and a SMIL id, for example in an image-only paragraph.
            if ( !contents.Any( c => c.ContentType == ContentType.Text && !string.IsNullOrWhiteSpace( c.Text ) ) )
            {
                yield return CreateTextContent( "", container );
            }

            foreach ( var c in Switch( contents ) )
            {
                if ( c is string )
                {
                    var text = c as string;
                    foreach ( var spl in packager.Splitter.Split( text ) )
                    {
                        yield return CreateTextContent( spl, container );
                    }
                    continue;
                }

                if ( c is Uri )
                {
                    var image = c as Uri;
                    // Images yield no id, so they never become the heading's link target.
                    CreateImageContent( image, container );
                }
            }
        }

        /// <summary>
        /// Merges adjacent text items into one string and flushes it at every image or other
        /// content type; whitespace-only runs are dropped. Example: text A, text B, image X, text C
        /// yields AB, X, C.
        /// </summary>
        public IEnumerable<object> Switch( IEnumerable<Content> contents )
        {
            var sb = new StringBuilder();
            foreach ( var item in contents )
            {
                if ( item.ContentType == ContentType.Text )
                {
                    sb.Append( item.Text );
                    continue;
                }

                if ( item.ContentType == ContentType.Image )
                {
                    var text = sb.ToString();
                    if ( !string.IsNullOrWhiteSpace( text ) ) { yield return text; }
                    sb.Clear();
                    yield return item.Image;
                    continue;
                }

                {
                    var text = sb.ToString();
                    if ( !string.IsNullOrWhiteSpace( text ) ) { yield return text; }
                    sb.Clear();
                }
            }
            var last = sb.ToString();
            if ( !string.IsNullOrWhiteSpace( last ) ) { yield return last; }
        }

        string CreateTextContent( string text, string containerId )
        {
            // Audio is saved before Synthed is extended, so it sees only the text voiced before
            // this piece.
            var info = packager.SaveAudio( text, Synthed );
            var spanId = XHtml.AddSpan( text, containerId );
            Synthed += text;

            var xhtmlPath = $"{XHtml.FileName}#{spanId}";
            // The SMIL entry pairs the span's XHTML fragment with the saved audio; its returned id
            // is what callers collect.
            return Smil.Add( xhtmlPath, info );
        }

        void CreateImageContent( Uri image, string containerId )
        {
            var name = packager.SaveResource( image );
            XHtml.AddImage( name, containerId );
        }
    }
}
