/*
 * Supports reading text aloud piece by piece. TextToRead carries a piece of text with its chapter
 * and file context and tests whether a paragraph position lies inside its document range.
 * TextWalker moves back and forth over a string in segments cut by a text splitter. It creates
 * each segment only when first reached and caches it in a linked list kept in text order, which
 * may have gaps between cached runs. StringWithPosition is one such segment, covering the
 * half-open range from StartIndex to NextStartIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Cydevex.JukeDoX.Documents;

using Documents = Cydevex.JukeDoX.Documents;


namespace Cydevex.JukeDoX.Playback
{
    public class TextToRead
    {
        public TextToRead( string text, string fromChapter, string fromFile, DocumentRange dr )
        {
            this.Text           = text;
            this.FromChapterContext = fromChapter;
            this.FromFileContext    = fromFile;
            this.DocumentRange      = dr;
        }

        public String Text { get; }
        public String FromChapterContext { get; }
        public String FromFileContext    { get; }
        public DocumentRange DocumentRange { get; }

        public bool Contains( ParagraphOffset po )
        {
            // Membership is tested on the document's text range, not on Text.
            return DocumentRange.GetTextRange().Contains( po.GetTextPointer() );
        }
    }




    public class TextWalker
    {
        readonly Cydevex.Voices.ITextSplitter splitter;

        public TextWalker( string text, int index, Cydevex.Voices.ITextSplitter spl )
        {
            this.splitter = spl;
            OriginalText = text;
            List = new LinkedList<StringWithPosition>();

            if ( String.IsNullOrWhiteSpace( text ) )
            {
                // Blank text gets one empty segment so Current has a value from the start.
                CurrentNode = List.AddFirst( new StringWithPosition( "", 0 ) );
                return;
            }

            // Walking starts at the segment beginning at index; segments before it are created
            // later on demand.
            CurrentNode = List.AddFirst( CreateForword( index ) );
        }

        string OriginalText { get; }
        LinkedList<StringWithPosition> List { get; }
        LinkedListNode<StringWithPosition> CurrentNode { get; set; }

        public StringWithPosition Current => CurrentNode.Value;
        

        public bool MoveNext()
        {
            if ( !CanGetNext() ) { return false; }

            // A cached next node that does not start where this segment ends lies past a gap, so a
            // new segment is inserted between them.
            if ( !NextAvailable() ) { AddAfter( Current.NextStartIndex ); }

            CurrentNode = CurrentNode.Next;

            return true;
        }

        public bool MovePrev()
        {
            if ( !CanGetPrev() ) { return false; }

            // Backward segments end where the current segment starts; the splitter decides where
            // they start.
            if ( !PrevAvailable() ) { AddBefore( Current.StartIndex ); }

            CurrentNode = CurrentNode.Previous;
            return true;
        }

        /// <summary>
        /// If the last cached segment does not reach the end of the text, a segment ending at the
        /// text length is built backwards and appended.
        /// </summary>
        public bool MoveEnd()
        {
            if ( !EndAvailable() ) { AddEnd(); }

            CurrentNode = List.Last;
            return true;
        }

        public bool MoveStart()
        {
            if ( !StartAvailable() ) { AddStart(); }

            CurrentNode = List.First;
            return true;
        }


        public void Seek( int length )
        {
            // Starts from whichever end is nearer. Example: for 100 characters, position 30 seeks
            // from the start and 70 from the end.
            var middle = OriginalText.Length / 2;
            if ( length - middle < 0 )
            {
                SeekFromStart( length );
                return;
            }
            SeekFromEnd( length );
        }

        void SeekFromStart( int length )
        {
            MoveStart();
            do
            {
                // Stops on the containing segment, or on the first one that begins past the
                // position; a position beyond the text ends on the last segment.
                if ( Current.Contains( length ) ) { return; }
                if ( Current.StartIndex > length ) { return; }
            } while ( MoveNext() );
        }

        void SeekFromEnd( int length )
        {
            MoveEnd();
            do
            {
                if ( Current.Contains( length ) ) { return; }
                // Mirror of SeekFromStart: stops once a segment ends before the position.
                if ( Current.NextStartIndex < length ) { return; }
            } while ( MovePrev() );
        }


        bool CanGetNext()
        {
            return Current.NextStartIndex < OriginalText.Length;
        }

        bool NextAvailable()
        {
            var next = CurrentNode.Next;

            if ( next == null ) { return false; }

            // Equal indices mean the cached node directly continues this segment.
            return next.Value.StartIndex == Current.NextStartIndex;
        }


        bool CanGetPrev()
        {
            return Current.StartIndex > 0;
        }

        bool PrevAvailable()
        {
            var prev = CurrentNode.Previous;

            if ( prev == null ) { return false; }

            return prev.Value.NextStartIndex == Current.StartIndex;
        }


        bool EndAvailable()
        {
            return List.Last.Value.NextStartIndex >= OriginalText.Length;
        }

        bool StartAvailable()
        {
            return List.First.Value.StartIndex == 0;
        }

        LinkedListNode<StringWithPosition> AddStart()
        {
            return List.AddFirst( CreateForword( 0 ) );
        }

        LinkedListNode<StringWithPosition> AddEnd()
        {
            return List.AddLast( CreateBackword( OriginalText.Length ) );
        }

        LinkedListNode<StringWithPosition> AddAfter( int textIndex )
        {
            return List.AddAfter( CurrentNode, CreateForword( textIndex ) );
        }

        LinkedListNode<StringWithPosition> AddBefore( int textIndex )
        {
            return List.AddBefore( CurrentNode, CreateBackword( textIndex ) );
        }


        StringWithPosition CreateForword( int startIndex )
        {
            // The search is capped at the start of the next cached segment so the new one cannot
            // overlap it. Example: 100 characters, startIndex 10, a cached segment at 40: the
            // splitter may look at 30 characters, and a returned index of 25 gives the segment
            // from 10 to 25.
            var nextstart = List.FirstOrDefault( e => e.StartIndex > startIndex )?.StartIndex ?? OriginalText.Length;

            var end = splitter.GetNextIndex( OriginalText, startIndex, nextstart - startIndex ) - startIndex;

            return new StringWithPosition( OriginalText.Substring( startIndex, end ), startIndex );
        }

        StringWithPosition CreateBackword( int endIndex )
        {
            // The lower bound is the end of the last cached segment lying wholly before
            // endIndex, or 0 when there is none. The last character is left out of the search, so
            // a mark that closes this segment does not start it.
            var prevend = List.LastOrDefault( e => e.NextStartIndex < endIndex )?.NextStartIndex ?? 0;

            // Example: endIndex 50 with a cached segment ending at 20 searches back from 49 over
            // 29 characters; a returned start of 35 gives the segment from 35 to 50.
            int start = splitter.GetPrevIndex( OriginalText, endIndex - 1, endIndex - 1 - prevend );
            int count = endIndex - start;

            return new StringWithPosition( OriginalText.Substring( start, count ), start );
        }


    }


    public class StringWithPosition
    {
        public StringWithPosition( string text, int startIndex )
        {
            this.Text       = text;
            this.StartIndex = startIndex;
            // NextStartIndex is one past the last character, so adjacent segments share that index
            // as end and start.
            this.NextStartIndex = startIndex + text.Length;
        }

        public string Text { get; private set; }
        public int StartIndex { get; private set; }
        public int NextStartIndex { get; private set; }

        public bool Contains( int length )
        {
            // Half-open: a position equal to NextStartIndex belongs to the following segment.
            return length >= StartIndex && length < NextStartIndex;
        }
    }
}
