namespace Cydevex.JukeDoX.Documents.Reader
{
	using Cydevex.JukeDoX.Documents.MetaData;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using UglyToad.PdfPig;
	using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;
	using UglyToad.PdfPig.Outline;

	/// <summary>
	/// Reads the text of a PDF, a line a paragraph. In outline mode each bookmark is a chapter
	/// holding the pages from its page up to the next bookmark's page, and pages before the first
	/// bookmark form a chapter named after the file; otherwise, or without bookmarks, each page
	/// is a chapter.
	/// </summary>
	public class PdfReader : IDocumentReader
	{
		private readonly bool outlineMode;
		private readonly IDocumentReadCacheService cache;

		public PdfReader(bool outlineMode, IDocumentReadCacheService cache)
		{
			this.outlineMode = outlineMode;
			this.cache = cache;
		}

		public ReadResult Read(string path)
		{
			var result = new ReadResult();
			var name = Path.GetFileNameWithoutExtension(path);
			var builder = new ChapterBuilder(result, name);
			using (var doc = PdfDocument.Open(this.cache.CopyFile(path)))
			{
				var info = doc.Information;
				PropertyReader.Add(result.Properties, PropertyType.Title, info.Title);
				PropertyReader.Add(result.Properties, PropertyType.Subject, info.Subject);
				PropertyReader.Add(result.Properties, PropertyType.Keywords, info.Keywords);
				PropertyReader.Add(result.Properties, PropertyType.作者, info.Author);

				var marks = new List<DocumentBookmarkNode>();
				if (this.outlineMode && doc.TryGetBookmarks(out var bookmarks))
				{
					AddMarks(bookmarks.Roots, marks);
				}

				var pages = doc.GetPages().Select(p => ContentOrderTextExtractor.GetText(p)).ToList();
				if (marks.Count == 0)
				{
					for (var i = 0; i < pages.Count; i++)
					{
						builder.AddSection($"{i + 1}ページ", 0);
						AddPages(builder, pages, i, i + 1);
					}

					return result;
				}

				if (marks[0].PageNumber > 1)
				{
					builder.AddSection(name, 0);
					AddPages(builder, pages, 0, marks[0].PageNumber - 1);
				}

				for (var i = 0; i < marks.Count; i++)
				{
					builder.AddSection(marks[i].Title, marks[i].Level);
					var end = i + 1 < marks.Count ? marks[i + 1].PageNumber : pages.Count + 1;
					AddPages(builder, pages, marks[i].PageNumber - 1, end - 1);
				}
			}

			return result;
		}

		/// <summary>
		/// The bookmarks that lead to a page of this document, in outline order.
		/// </summary>
		private static void AddMarks(IEnumerable<BookmarkNode> nodes, IList<DocumentBookmarkNode> marks)
		{
			foreach (var n in nodes)
			{
				if (n is DocumentBookmarkNode d && d.PageNumber >= 1)
				{
					marks.Add(d);
				}

				AddMarks(n.Children, marks);
			}
		}

		/// <summary>
		/// Pages from index to before end, a non-empty line a paragraph.
		/// </summary>
		private static void AddPages(ChapterBuilder builder, IList<string> pages, int from, int end)
		{
			foreach (var page in pages.Skip(from).Take(end - from))
			{
				foreach (var line in page.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
				{
					builder.Text(line);
					builder.EndParagraph(false);
				}
			}
		}
	}
}
