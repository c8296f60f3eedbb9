/*
 * Builds a .docx from a document's chapter tree, visiting chapters in GetAllChapters order.
 * Headings are written only when there is more than one chapter. Section chapters become
 * paragraphs of text and embedded image runs, and table chapters become Word tables. A styles part
 * is added only with headings, defining just the heading levels in use so the style ids on the
 * paragraphs resolve. Title, subject, keywords, comment and creator are then copied into the
 * package's core properties.
 */
namespace Cydevex.JukeDoX.Documents.Writer
{
	using Cydevex.JukeDoX.ChapterList;
	using Cydevex.JukeDoX.Documents.Chapter;
	using Cydevex.JukeDoX.Documents.MetaData;
	using DocumentFormat.OpenXml;
	using DocumentFormat.OpenXml.Packaging;
	using DocumentFormat.OpenXml.Wordprocessing;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using A = DocumentFormat.OpenXml.Drawing;
	using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
	using PIC = DocumentFormat.OpenXml.Drawing.Pictures;

	/// <summary>
	/// Writes a Word document: each chapter's name as a heading of its level, then its
	/// paragraphs (but a first one that is the name), or its cells as a table. A document of one chapter gets no heading, so its
	/// paragraphs are exactly its text.
	/// </summary>
	public class DocxWriter : IDocumentWriter
	{
		/// <summary>
		/// 914400 EMU to the inch divided by 96 pixels to the inch gives 9525 EMU per pixel.
		/// </summary>
		private const long EmuPerPixel = 9525;
		/// <summary>
		/// Six inches in EMU: 5486400, used as the widest an image may be drawn.
		/// </summary>
		private const long MaxImageWidth = 6 * 914400;

		public void Write(DocumentData document, string path)
		{
			var chapters = document.ChapterTree.GetAllChapters().ToList();
			// A single chapter writes no heading and skips no paragraph, so its text comes out
			// unchanged.
			var headings = chapters.Count > 1;
			using (var doc = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
			{
				var main = doc.AddMainDocumentPart();
				var body = new Body();
				foreach (var c in chapters)
				{
					if (headings)
					{
						body.Append(new Paragraph(
							new ParagraphProperties(new ParagraphStyleId { Val = "Heading" + HeadingLevel(c) }),
							CreateTextRun(c.Name)));
					}

					if (c.IsSectionChapter)
					{
						// A chapter read from a heading starts with it; the heading above stands for it.
						var paragraphs = c.Section.GetParagraphs();
						// The first paragraph is dropped only when headings are written and its
						// text equals the chapter name; otherwise every paragraph is kept.
						body.Append(paragraphs.Skip(headings && paragraphs.FirstOrDefault()?.Text == c.Name ? 1 : 0).Select(p => CreateParagraph(main, p)));
					}
					else if (c.IsTableChapter)
					{
						body.Append(CreateTable(c.Table));
					}
				}

				main.Document = new Document(body);
				if (headings)
				{
					// Distinct makes each level's style defined once, however many chapters share
					// it.
					AddHeadingStyles(main, chapters.Select(HeadingLevel).Distinct());
				}

				// Takes the first property of the given type, or null when there is none; later
				// duplicates of a type are ignored.
				string Get(PropertyType t) => document.Properties.FirstOrDefault(p => p.Type == t)?.Value;
				doc.PackageProperties.Title = Get(PropertyType.Title);
				doc.PackageProperties.Subject = Get(PropertyType.Subject);
				doc.PackageProperties.Keywords = Get(PropertyType.Keywords);
				doc.PackageProperties.Description = Get(PropertyType.Comment);
				doc.PackageProperties.Creator = Get(PropertyType.作者);
			}
		}

		/// <summary>
		/// Word's heading 1 to 9 for levels 0 to 8.
		/// </summary>
		private static int HeadingLevel(JDXChapter c)
		{
			// A null level counts as 0, and every level above 8 shares Heading9. Example: level 2
			// gives Heading3.
			return Math.Min(c.Level ?? 0, 8) + 1;
		}

		private static void AddHeadingStyles(MainDocumentPart main, IEnumerable<int> levels)
		{
			var part = main.AddNewPart<StyleDefinitionsPart>();
			// The style id Heading plus the number matches the ParagraphStyleId written in Write,
			// and Word's outline levels count from 0, hence l - 1.
			part.Styles = new Styles(levels.Select(l => new Style(
				new StyleName { Val = "heading " + l },
				new StyleParagraphProperties(new OutlineLevel { Val = l - 1 }),
				new StyleRunProperties(new Bold()))
			{
				Type = StyleValues.Paragraph,
				StyleId = "Heading" + l,
			}));
		}

		private static Run CreateTextRun(string text)
		{
			// Preserve keeps leading and trailing spaces that Word would otherwise drop; a null
			// text becomes an empty run.
			return new Run(new Text(text ?? string.Empty) { Space = SpaceProcessingModeValues.Preserve });
		}

		private static Paragraph CreateParagraph(MainDocumentPart main, Contents contents)
		{
			return new Paragraph(contents.Select(c => c.ContentType == ContentType.Image
				? CreateImageRun(main, c.Image)
				: CreateTextRun(c.Text)));
		}

		/// <summary>
		/// Pads short rows with empty cells, as every row of a Word table has the same columns.
		/// </summary>
		private static Table CreateTable(JDXTable table)
		{
			// Every row gets exactly this many cells; cells a row lacks are written empty, and
			// cells at or past this index are not written.
			var columns = table.GetColumnCount();
			var t = new Table(new TableGrid(Enumerable.Range(0, columns).Select(_ => new GridColumn())));
			foreach (var row in table.Cells)
			{
				t.Append(new TableRow(Enumerable.Range(0, columns).Select(i =>
					new TableCell(new Paragraph(CreateTextRun(i < row.Count ? row[i].Text : string.Empty))))));
			}

			return t;
		}

		/// <summary>
		/// Shown at 96 dpi, shrunk to the page width when wider.
		/// </summary>
		private static Run CreateImageRun(MainDocumentPart main, Uri image)
		{
			var file = image.LocalPath;
			// The part type follows the file extension, and the file's bytes are copied into the
			// package.
			var part = main.AddImagePart(ImagePartTypeOf(file));
			using (var s = File.OpenRead(file))
			{
				part.FeedData(s);
			}

			long cx, cy;
			using (var img = System.Drawing.Image.FromFile(file))
			{
				// Example: an 800 by 600 image is 7620000 by 5715000 EMU; being wider than
				// 5486400, its height becomes 5715000 * 5486400 / 7620000 = 4114800 and its width
				// 5486400. Multiplying before dividing keeps the integer result exact enough.
				cx = img.Width * EmuPerPixel;
				cy = img.Height * EmuPerPixel;
			}

			if (cx > MaxImageWidth)
			{
				cy = cy * MaxImageWidth / cx;
				cx = MaxImageWidth;
			}

			// The count already includes the part just added, so the first image gets id 1 and
			// each later one a higher id.
			var id = (uint)main.ImageParts.Count();
			var name = Path.GetFileName(file);
			return new Run(new Drawing(new DW.Inline(
				new DW.Extent { Cx = cx, Cy = cy },
				new DW.DocProperties { Id = id, Name = name },
				new A.Graphic(new A.GraphicData(new PIC.Picture(
					new PIC.NonVisualPictureProperties(
						new PIC.NonVisualDrawingProperties { Id = id, Name = name },
						new PIC.NonVisualPictureDrawingProperties()),
					new PIC.BlipFill(new A.Blip { Embed = main.GetIdOfPart(part) }, new A.Stretch(new A.FillRectangle())),
					new PIC.ShapeProperties(
						new A.Transform2D(new A.Offset { X = 0, Y = 0 }, new A.Extents { Cx = cx, Cy = cy }),
						new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle })))
				{ Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))));
		}

		/// <summary>
		/// Any extension not listed, .png included, is stored as PNG.
		/// </summary>
		private static PartTypeInfo ImagePartTypeOf(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".jpg":
				case ".jpeg":
					return ImagePartType.Jpeg;
				case ".gif":
					return ImagePartType.Gif;
				case ".bmp":
					return ImagePartType.Bmp;
				default:
					return ImagePartType.Png;
			}
		}
	}
}
