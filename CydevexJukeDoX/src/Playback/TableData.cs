using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Documents;



namespace Cydevex.JukeDoX.Playback
{

	/// <summary>
	/// Walks the paragraphs of a table chapter's selected range, in the direction set by
	/// TableReadMode at construction; paragraph data is created lazily and cached per paragraph.
	/// </summary>
	public class TableData
	{
		readonly IParagraphDataFactory pFactory;
		readonly IPlaybackSetting setting;

		public TableData( JDXChapter chapter, IPlaybackSetting setting, IParagraphDataFactory pFact )
		{
			this.pFactory = pFact;
			this.setting  = setting;
			this.Paragraphs = GetParagraphs( chapter, setting ).ToArray();
			this.Index      = 0;
			this.Dict       = new Dictionary<Paragraph, IParagraphData>();
		}

		static IEnumerable<Paragraph> GetParagraphs( JDXChapter chapter, IPlaybackSetting setting )
		{
			var jdxTable = chapter.Table;
			var selectedRange = jdxTable.SelectedRange;
			if ( setting.TableReadMode == TableReadMode.Horizontal )
			{
				return jdxTable.GetByRangeHorizontal( selectedRange ).Select( c => chapter.ChapterSync.Get( c ) );
			}
			return jdxTable.GetByRangeVertical( selectedRange ).Select( c => chapter.ChapterSync.Get( c ) );
		}


		Paragraph[]                      Paragraphs { get; }
		int                              Index      { get; set; }
		Dictionary<Paragraph, IParagraphData> Dict       { get; }

		public IParagraphData Current => Get();

		IParagraphData Get()
		{
			// Index equal to Paragraphs.Length means "past the end" (set by MoveNext), and -1 a
			// paragraph outside the table (set by Seek), so Current is null there rather than throwing.
			if ( Paragraphs.Length < 1 ) { return null; }
			if ( Index < 0 || Index >= Paragraphs.Length ) { return null; }

			var p = Paragraphs[ Index ];
			// Data is built only on first visit, so stepping back to a cell reuses the same
			// object.
			if ( !Dict.ContainsKey( p ) ) { Add( p ); }

			return Dict[ p ];
		}

		void Add( Paragraph p )
		{
			Dict.Add( p, pFactory.Cteate( p ) );
		}


		public bool MoveNext()
		{
			var next = Index + 1;
			if ( next >= Paragraphs.Length )
			{
				// Parks one past the last cell so Current becomes null and playback sees the end.
				Index = Paragraphs.Length;
				return false;
			}
			Index = next;
			return true;
		}

		public bool MovePrev()
		{
			var prev = Index - 1;
			if ( prev < 0 )
			{
				Index = 0;
				return false;
			}
			Index = prev;
			return true;
		}

		public bool MoveEnd()
		{
			// On an empty table this sets Index to -1, which Get reads as no cell.
			Index = Paragraphs.Length - 1;
			return true;
		}

		public bool MoveStart()
		{
			Index = 0;
			return true;
		}

		public void Seek( Paragraph p )
		{
			// If p is not in the table, IndexOf returns -1 and Current is null.
			Index = Array.IndexOf( Paragraphs, Paragraphs.FirstOrDefault( t => t == p ) );
		}

	}


}
