/*
 * Keeps a WPF Section, which the editor shows, in step with a chapter's stored data in two forms.
 * TextChapterSync builds one Paragraph per stored Contents and keeps two dictionaries that map
 * each paragraph to its Contents and back. On Save it rewrites the stored list in the section's
 * current paragraph order. TableChapterSync builds one Paragraph per table cell and shows only the
 * non-empty cells of the selected range. On Save it copies each paragraph's text back into its
 * cell. Both let callers look up the paragraph for stored content.
 */
namespace Cydevex.JukeDoX.Documents
{
	using Cydevex.JukeDoX.ChapterList;
	using Cydevex.JukeDoX.Documents.Chapter;
	using Cydevex.JukeDoX.Playback;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;

	internal class TextChapterSync : IChapterSync
	{
		public Section Section { get; } = new Section();

		/// <summary>
		/// The constructor and Save update this map and ReverseRelation together, so each stays the
		/// inverse of the other.
		/// </summary>
		public Dictionary<Paragraph, Contents> Relation { get; } = new Dictionary<Paragraph, Contents>();

		public Dictionary<Contents, Paragraph> ReverseRelation { get; } = new Dictionary<Contents, Paragraph>();

		public TextChapterSync(JDXSection s)
		{
			this.JDXText = s;
			this.JdxParagraphs = this.JDXText.Paragraphs;
			// Paragraphs join the section in stored order, so the shown order matches the stored
			// one. If the same Contents appears twice, ReverseRelation.Add throws.
			foreach (Contents c in this.JdxParagraphs)
			{
				Paragraph p = Builder.Createparagraph(c);
				this.Relation.Add(p, c);
				this.ReverseRelation.Add(c, p);
				this.Section.Blocks.Add(p);
			}
		}

		public JDXSection JDXText { get; }

		public Paragraphs JdxParagraphs { get; }

		public IEnumerable<Paragraph> Paragraphs => this.Section.Blocks.OfType<Paragraph>();

		public void Save()
		{
			// The stored list is rebuilt from the section. Paragraphs deleted in the editor drop
			// out, and moved or inserted ones take their new place.
			this.JdxParagraphs.Clear();
			foreach (Paragraph p in this.Section.Blocks.OfType<Paragraph>())
			{
				// Known paragraphs reuse their Contents object and only its items are replaced.
				// Paragraphs the editor created get a fresh Contents and join both maps.
				if (this.Relation.ContainsKey(p))
				{
					Contents c = this.Relation[p];
					Saver.WritebackParagraph(c, p);
					this.JdxParagraphs.Add(c);
				}
				else
				{
					Contents c = new Contents();
					Saver.WritebackParagraph(c, p);
					this.Relation.Add(p, c);
					this.ReverseRelation.Add(c, p);
					this.JdxParagraphs.Add(c);
				}
			}

			// ToArray takes a snapshot because entries are removed during the loop. A paragraph
			// with no parent has left the section, so its mapping is dropped and Get returns null
			// for it afterwards.
			foreach (var r in this.Relation.ToArray())
			{
				var p = r.Key;
				var c = r.Value;
				if (p.Parent == null)
				{
					this.Relation.Remove(p);
					this.ReverseRelation.Remove(c);
				}
			}
		}

		public Paragraph Get(Contents c)
		{
			if (this.ReverseRelation.ContainsKey(c))
			{
				return this.ReverseRelation[c];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Text chapters hold no table cells, so this lookup has nothing to find.
		/// </summary>
		public Paragraph Get(JDXTableCell c)
		{
			return null;
		}

		public Contents Get(Paragraph p)
		{
			if (this.Relation.ContainsKey(p))
			{
				return this.Relation[p];
			}
			else
			{
				return null;
			}
		}

		private static class Builder
		{
			public static Paragraph Createparagraph(Contents paragraph)
			{
				var p = new Paragraph();
				foreach (var c in paragraph)
				{
					// Content that cannot be built, such as an image that fails to load, shows as
					// an empty container that keeps it for Save, and the rest of the paragraph is
					// still shown.
					try
					{
						p.Inlines.Add(CreateContent(c));
					}
					catch (Exception)
					{
						p.Inlines.Add(new InlineUIContainer { Tag = c });
					}
				}

				return p;
			}

			private static Inline CreateContent(Content content)
			{
				// Anything that is not text is treated as an image loaded from content.Image.
				if (content.ContentType == ContentType.Text)
				{
					return new Run(content.Text);
				}

				var image = GetImage(content.Image);
				// Uniform with DownOnly shrinks a large image to fit while keeping its aspect
				// ratio, and never enlarges a small one.
				return new InlineUIContainer(new Image
				{
					Source = image,
					Stretch = Stretch.Uniform,
					StretchDirection = StretchDirection.DownOnly,
				});
			}

			private static ImageSource GetImage(Uri src)
			{
				// UriSource and CacheOption take effect only because they are set between
				// BeginInit and EndInit.
				BitmapImage img = new BitmapImage();
				img.BeginInit();
				img.CacheOption = BitmapCacheOption.Default;
				img.UriSource = src;
				img.EndInit();
				return img;
			}
		}

		private static class Saver
		{
			public static void WritebackParagraph(Contents contents, Paragraph paragraph)
			{
				// Both branches clear the Contents first. A detached paragraph leaves it empty,
				// and an attached one refills it from its inlines in order, skipping inlines that
				// convert to null.
				if (paragraph.Parent == null)
				{
					contents.Clear();
				}
				else
				{
					contents.Clear();
					foreach (var c in paragraph.Inlines.Select(p => CreateContentSource(p)).Where(p => p != null))
					{
						contents.Add(c);
					}
				}
			}

			private static Contents GetParagraph(Paragraph paragraph)
			{
				return new Contents(paragraph.Inlines.Select(p => CreateContentSource(p)).Where(p => p != null).ToList());
			}

			private static Content CreateContentSource(Inline item)
			{
				// Only Run and InlineUIContainer are mapped. Other inline kinds, such as Span or
				// LineBreak, return null and are not saved.
				if (item is Run)
				{
					return CreteTextContent(item as Run);
				}
				else if (item is InlineUIContainer)
				{
					return CreateImageContent(item as InlineUIContainer);
				}

				return null;
			}

			private static Content CreteTextContent(Run item)
			{
				return new Content(item.Text);
			}

			/// <summary>
			/// Only images shown through a BitmapImage with a source URI, and content kept by an
			/// empty container, can be saved. Any other inline becomes null and is filtered out.
			/// </summary>
			private static Content CreateImageContent(InlineUIContainer ilc)
			{
				var img = ilc.Child as Image;
				if (img == null)
				{
					// A container without an Image is the placeholder made by Createparagraph, so
					// the Content kept in its Tag is returned as it is.
					return ilc.Tag as Content;
				}

				var bmp = img.Source as BitmapImage;
				if (bmp == null)
				{
					return null;
				}

				var uri = bmp.UriSource;
				if (uri == null)
				{
					return null;
				}

				return new Content(uri);
			}
		}
	}

	internal class TableChapterSync : IChapterSync
	{
		private readonly ITableSetting tableSeting;

		public Section Section { get; } = new Section();

		public Dictionary<JDXTableCell, Paragraph> CellRelation { get; } = new Dictionary<JDXTableCell, Paragraph>();

		/// <summary>
		/// Both maps are filled once in the constructor, so each cell present at that time has
		/// exactly one paragraph.
		/// </summary>
		public Dictionary<Paragraph, JDXTableCell> Relation { get; } = new Dictionary<Paragraph, JDXTableCell>();

		public TableChapterSync(JDXTable table, ITableSetting tblSetting)
		{
			this.Table = table;
			this.tableSeting = tblSetting;
			foreach (JDXTableCell c in this.Table.GetAll())
			{
				var para = Builder.Createparagraph(c);

				// Any property change on the cell, not only a text change, replaces the
				// paragraph's inlines with a single run of the current cell text. Formatting made
				// in the editor is discarded.
				c.PropertyChanged += (s, e) =>
				{
					para.Inlines.Clear();
					para.Inlines.Add(new Run((s as JDXTableCell).Text));
				};

				this.CellRelation.Add(c, para);
				this.Relation.Add(para, c);
			}

			// The section starts with the table's current selected range and is rebuilt whenever
			// SelectedRange changes.
			this.UpdateSection();
			this.Table.PropertyChanged += this.Table_PropertyChanged;
		}

		public JDXChapter Chapter { get; }

		public JDXTable Table { get; }

		public IEnumerable<Paragraph> Paragraphs => this.Section.Blocks.OfType<Paragraph>();

		public Paragraph Get(Contents contents)
		{
			// Finds the first cell whose contents compare equal with ==. When none matches, c is
			// null and Get returns null.
			var c = this.Table.GetAll().FirstOrDefault(c1 => c1.GetContents() == contents);
			return this.Get(c);
		}

		public Paragraph Get(JDXTableCell cell)
		{
			if (cell == null)
			{
				return null;
			}

			if (this.CellRelation.ContainsKey(cell))
			{
				return this.CellRelation[cell];
			}
			else
			{
				return null;
			}
		}

		public void Save()
		{
			// Every cell's paragraph is written back, including paragraphs not currently shown in
			// the section.
			foreach (var r in this.Relation)
			{
				Saver.WritebackParagraph(r.Value, r.Key);
			}
		}

		private void Table_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(this.Table.SelectedRange))
			{
				this.UpdateSection();
			}
		}

		private void UpdateSection()
		{
			var range = this.Table.GetRange(this.Table.SelectedRange);
			// Blocks are cleared and re-added from CellRelation, so the same paragraph objects are
			// reused and keep unsaved edits while hidden.
			this.Section.Blocks.Clear();

			foreach (var c in range)
			{
				// The indexer throws KeyNotFoundException for a cell that was not returned by
				// GetAll when this object was built.
				var p = this.CellRelation[c];
				// Paragraphs whose text is null or empty are left out, so empty cells in the range
				// take no space in the editor.
				if (!string.IsNullOrEmpty(p.GetText()))
				{
					this.Section.Blocks.Add(p);
				}
			}
		}

		private static class Builder
		{
			public static Paragraph Createparagraph(JDXTableCell cell)
			{
				var p = new Paragraph();
				// If building the run throws, the cell still gets an empty paragraph, so both maps
				// stay complete.
				try
				{
					p.Inlines.Add(new Run(cell.Text));
				}
				catch (Exception)
				{
				}

				return p;
			}

			private static Inline CreateContent(Content content)
			{
				if (content.ContentType == ContentType.Text)
				{
					return new Run(content.Text);
				}

				var image = GetImage(content.Image);
				return new InlineUIContainer(new Image
				{
					Source = image,
					Stretch = Stretch.Uniform,
					StretchDirection = StretchDirection.DownOnly,
				});
			}

			private static ImageSource GetImage(Uri src)
			{
				BitmapImage img = new BitmapImage();
				img.BeginInit();
				img.CacheOption = BitmapCacheOption.Default;
				img.UriSource = src;
				img.EndInit();
				return img;
			}
		}

		private static class Saver
		{
			public static void WritebackParagraph(JDXTableCell cell, Paragraph paragraph)
			{
				// Only plain text is stored in a cell. Images or formatting in the paragraph are
				// not kept.
				cell.Text = paragraph.GetText();
			}

			private static Contents GetParagraph(Paragraph paragraph)
			{
				return new Contents(paragraph.Inlines.Select(p => CreateContentSource(p)).Where(p => p != null).ToList());
			}

			private static Content CreateContentSource(Inline item)
			{
				if (item is Run)
				{
					return CreteTextContent(item as Run);
				}
				else if (item is InlineUIContainer)
				{
					return CreateImageContent(item as InlineUIContainer);
				}

				return null;
			}

			private static Content CreteTextContent(Run item)
			{
				return new Content(item.Text);
			}

			private static Content CreateImageContent(InlineUIContainer ilc)
			{
				var img = ilc.Child as Image;
				if (img == null)
				{
					return null;
				}

				var bmp = img.Source as BitmapImage;
				if (bmp == null)
				{
					return null;
				}

				var uri = bmp.UriSource;
				if (uri == null)
				{
					return null;
				}

				return new Content(uri);
			}
		}
	}
}
