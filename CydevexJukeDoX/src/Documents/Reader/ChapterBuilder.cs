namespace Cydevex.JukeDoX.Documents.Reader
{
	using Cydevex.JukeDoX.ChapterList;
	using Cydevex.JukeDoX.Documents.Chapter;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Builds a reader's chapters in document order. Each chapter nests under the last chapter of a
	/// lower level; text goes to the last paragraph of the last section chapter.
	/// </summary>
	internal class ChapterBuilder
	{
		private readonly ReadResult result;
		private readonly Stack<JDXChapter> open = new Stack<JDXChapter>();
		private JDXChapter last;
		private string sectionName;
		private Contents paragraph;
		// The length of the section's text (JDXChapter.ToString) before the current paragraph.
		private int offset;

		public ChapterBuilder(ReadResult result, string name)
		{
			this.result = result;
			result.ChapterTree.Name = name;
		}

		/// <summary>
		/// The section chapter that text goes to; null after a table.
		/// </summary>
		public JDXChapter Section { get; private set; }

		public void AddSection(string name, int level)
		{
			this.Section = this.Add(new JDXChapter { Name = name, Level = level, Section = new JDXSection() });
			this.sectionName = name;
			this.paragraph = null;
			this.offset = 0;
		}

		/// <summary>
		/// After a table, text goes on in a chapter at the table's level, named after the last
		/// section chapter; before any chapter, in one named after the document.
		/// </summary>
		public void ContinueSection()
		{
			if (this.Section == null)
			{
				this.AddSection(this.sectionName ?? this.result.ChapterTree.Name, this.last?.Level ?? 0);
			}
		}

		/// <summary>
		/// A section chapter that has got no paragraph yet becomes the table chapter; otherwise the
		/// table is a chapter of the given name under the section chapter, or beside the table
		/// before it. A cell's ruby is given as (row, column, position in the cell's text, word,
		/// reading).
		/// </summary>
		public void AddTable(string name, JDXTableData data, IEnumerable<Tuple<int, int, int, string, string>> rubies)
		{
			JDXChapter chapter;
			if (this.Section != null && this.Section.Section.Paragraphs.Count == 0)
			{
				chapter = this.Section;
				chapter.Section = null;
				chapter.Table = new JDXTable(data);
			}
			else
			{
				var level = this.last == null ? 0 : this.last.Level.Value + (this.last.IsTableChapter ? 0 : 1);
				chapter = this.Add(new JDXChapter { Name = name, Level = level, Table = new JDXTable(data) });
			}

			this.Section = null;
			// The table's text joins its non-empty cells row by row, as JDXChapter.ToString does.
			var starts = new Dictionary<Tuple<int, int>, int>();
			var pos = 0;
			foreach (var cell in chapter.Table.GetAllHorizontal().Where(c => c.Text != string.Empty))
			{
				starts[Tuple.Create(cell.RowIndex, cell.ColmnIndex)] = pos;
				pos += cell.Text.Length + Environment.NewLine.Length;
			}

			foreach (var r in rubies)
			{
				if (starts.TryGetValue(Tuple.Create(r.Item1, r.Item2), out var start))
				{
					this.result.Rubies.Add(new RubyPair(r.Item4, r.Item5, chapter, start + r.Item3));
				}
			}
		}

		private JDXChapter Add(JDXChapter chapter)
		{
			while (this.open.Count > 0 && this.open.Peek().Level >= chapter.Level)
			{
				this.open.Pop();
			}

			(this.open.Count == 0 ? this.result.ChapterTree.Children : this.open.Peek().Children).Add(chapter);
			this.open.Push(chapter);
			this.last = chapter;
			return chapter;
		}

		public void Text(string text)
		{
			if (text.Length == 0)
			{
				return;
			}

			var p = this.Paragraph();
			var last = p.Count - 1;
			if (last >= 0 && p[last].ContentType == ContentType.Text)
			{
				p[last] = new Content(p[last].Text + text);
			}
			else
			{
				p.Add(new Content(text));
			}
		}

		public void Image(Uri image)
		{
			if (image != null)
			{
				this.Paragraph().Add(new Content(image));
			}
		}

		/// <summary>
		/// Records the word and its reading where the shown text starts, then adds the shown text.
		/// </summary>
		public void Ruby(string word, string reading, string shown)
		{
			this.result.Rubies.Add(new RubyPair(word, reading, this.Section, this.offset + this.Paragraph().Text.Length));
			this.Text(shown);
		}

		/// <summary>
		/// Ends the paragraph; with keepEmpty, a paragraph that got nothing stays as an empty line.
		/// </summary>
		public void EndParagraph(bool keepEmpty)
		{
			if (keepEmpty)
			{
				this.Paragraph();
			}

			this.paragraph = null;
		}

		private Contents Paragraph()
		{
			if (this.paragraph == null)
			{
				var paragraphs = this.Section.Section.Paragraphs;
				if (paragraphs.Count > 0)
				{
					this.offset += paragraphs[paragraphs.Count - 1].Text.Length + Environment.NewLine.Length;
				}

				this.paragraph = new Contents();
				paragraphs.Add(this.paragraph);
			}

			return this.paragraph;
		}
	}
}
