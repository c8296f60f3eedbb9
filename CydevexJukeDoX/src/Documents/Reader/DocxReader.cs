namespace Cydevex.JukeDoX.Documents.Reader
{
	using DocumentFormat.OpenXml;
	using DocumentFormat.OpenXml.Packaging;
	using DocumentFormat.OpenXml.Wordprocessing;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text;
	using A = DocumentFormat.OpenXml.Drawing;

	/// <summary>
	/// Reads a Word document. A heading paragraph starts a chapter named after it at its outline
	/// level; text before the first heading forms a chapter named after the file. Each table is
	/// a table chapter (see ChapterBuilder.AddTable).
	/// </summary>
	public class DocxReader : IDocumentReader
	{
		private readonly bool replaceRuby;
		private readonly IDocumentReadCacheService cache;
		private MainDocumentPart main;
		private Dictionary<string, Style> styles;
		private ChapterBuilder builder;
		private int tableCount;

		public DocxReader(bool replaceRuby, IDocumentReadCacheService cache)
		{
			this.replaceRuby = replaceRuby;
			this.cache = cache;
		}

		public ReadResult Read(string path)
		{
			var result = new ReadResult();
			this.builder = new ChapterBuilder(result, Path.GetFileNameWithoutExtension(path));
			using (var doc = WordprocessingDocument.Open(this.cache.CopyFile(path), false))
			{
				this.main = doc.MainDocumentPart;
				this.styles = this.main.StyleDefinitionsPart?.Styles?.Elements<Style>()
					.Where(s => s.StyleId != null)
					.GroupBy(s => s.StyleId.Value)
					.ToDictionary(g => g.Key, g => g.First()) ?? new Dictionary<string, Style>();
				PropertyReader.FromOpenXml(doc, doc.ExtendedFilePropertiesPart, result.Properties);
				this.ReadBlocks(this.main.Document.Body);
			}

			return result;
		}

		/// <summary>
		/// Paragraphs and tables in order; content controls and the like are read through.
		/// </summary>
		private void ReadBlocks(OpenXmlElement parent)
		{
			foreach (var e in parent.ChildElements)
			{
				if (e is Paragraph p)
				{
					this.ReadParagraph(p);
				}
				else if (e is Table t)
				{
					this.ReadTable(t);
				}
				else
				{
					this.ReadBlocks(e);
				}
			}
		}

		private void ReadParagraph(Paragraph p)
		{
			var level = this.GetOutlineLevel(p.ParagraphProperties?.OutlineLevel?.Val, p.ParagraphProperties?.ParagraphStyleId?.Val);
			var pieces = this.ReadInline(p, true).ToList();
			var text = string.Concat(pieces.Select(x => x.Text));
			// A heading starts a chapter named after it and is its first paragraph.
			if (level < 9 && text.Trim().Length > 0)
			{
				this.builder.AddSection(text, level);
			}

			// Empty lines start no chapter.
			if (this.builder.Section == null && pieces.Count == 0)
			{
				return;
			}

			this.builder.ContinueSection();
			foreach (var x in pieces)
			{
				if (x.Word != null)
				{
					this.builder.Ruby(x.Word, x.Reading, x.Text);
				}
				else if (x.Image != null)
				{
					this.builder.Image(x.Image);
				}
				else
				{
					this.builder.Text(x.Text);
				}
			}

			this.builder.EndParagraph(true);
		}

		/// <summary>
		/// The paragraph's own outline level, else its style's, through the styles it is based
		/// on; 9 is body text.
		/// </summary>
		private int GetOutlineLevel(Int32Value level, string styleId)
		{
			var seen = new HashSet<string>();
			while (level == null && styleId != null && seen.Add(styleId) && this.styles.TryGetValue(styleId, out var style))
			{
				level = style.StyleParagraphProperties?.OutlineLevel?.Val;
				styleId = style.BasedOn?.Val;
			}

			return level?.Value ?? 9;
		}

		/// <summary>
		/// A cell's text joins its paragraphs line by line; images in cells are left out.
		/// </summary>
		private void ReadTable(Table t)
		{
			var data = new JDXTableData();
			var rubies = new List<Tuple<int, int, int, string, string>>();
			foreach (var row in t.Elements<TableRow>())
			{
				var cells = new List<string>();
				foreach (var cell in row.Elements<TableCell>())
				{
					var text = new StringBuilder();
					foreach (var p in cell.Descendants<Paragraph>())
					{
						if (text.Length > 0)
						{
							text.AppendLine();
						}

						foreach (var x in this.ReadInline(p, false))
						{
							if (x.Word != null)
							{
								rubies.Add(Tuple.Create(data.Count, cells.Count, text.Length, x.Word, x.Reading));
							}

							text.Append(x.Text);
						}
					}

					cells.Add(text.ToString());
				}

				data.Add(cells);
			}

			this.tableCount++;
			this.builder.AddTable($"表{this.tableCount}", data, rubies);
		}

		/// <summary>
		/// The paragraph's text, images and ruby in order.
		/// </summary>
		private IEnumerable<Piece> ReadInline(OpenXmlElement e, bool images)
		{
			switch (e)
			{
				case Text t:
					return new[] { new Piece { Text = t.Text } };
				case TabChar _:
					return new[] { new Piece { Text = "\t" } };
				case Ruby r:
					var word = r.GetFirstChild<RubyBase>()?.InnerText ?? string.Empty;
					var reading = r.GetFirstChild<RubyContent>()?.InnerText ?? string.Empty;
					return new[] { new Piece { Text = this.replaceRuby ? reading : word, Word = word, Reading = reading } };
				case Drawing d when images:
					return d.Descendants<A.Blip>()
						.Select(b => this.ReadImage(b.Embed?.Value))
						.Where(u => u != null)
						.Select(u => new Piece { Image = u, Text = string.Empty })
						.ToList();
				case AlternateContent a:
					// The choice and its fallback hold the same content.
					return this.ReadInline(a.GetFirstChild<AlternateContentChoice>(), images);
				case Drawing _:
				case null:
					return Enumerable.Empty<Piece>();
				default:
					return e.ChildElements.SelectMany(c => this.ReadInline(c, images)).ToList();
			}
		}

		private Uri ReadImage(string relationshipId)
		{
			if (relationshipId == null || !this.main.TryGetPartById(relationshipId, out var part))
			{
				return null;
			}

			using (var s = part.GetStream())
			{
				return this.cache.WriteImageCache(s);
			}
		}

		/// <summary>
		/// Shown text; for a ruby also the word and its reading; or an image.
		/// </summary>
		private class Piece
		{
			public string Text;
			public string Word;
			public string Reading;
			public Uri Image;
		}
	}
}
