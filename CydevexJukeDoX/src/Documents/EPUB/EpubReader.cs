/*
 * Extracts text, images and ruby from an EPUB. It finds the package file through container.xml,
 * takes metadata and the manifest from it, reads the navigation for titles and depths, then parses
 * each spine document with AngleSharp and walks its body into a ChapterBuilder. Read sets the open
 * and image delegates that every later step uses. Because these and the walk flags are fields, one
 * instance must not run two reads at once.
 */
namespace Cydevex.JukeDoX.Documents.EPUB
{
	using AngleSharp.Dom;
	using AngleSharp.Html.Parser;
	using Cydevex.JukeDoX.Documents.MetaData;
	using Cydevex.JukeDoX.Documents.Reader;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.IO.Compression;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Xml.Linq;

	/// <summary>
	/// Reads an EPUB, zipped or unpacked in a folder: the spine's documents in order as chapters,
	/// named and nested after the navigation where it lists them, block elements as paragraphs.
	/// </summary>
	public class EpubReader : IDocumentReader
	{
		private static readonly XNamespace containerNs = "urn:oasis:names:tc:opendocument:xmlns:container";
		private static readonly XNamespace opfNs = "http://www.idpf.org/2007/opf";
		private static readonly XNamespace dcNs = "http://purl.org/dc/elements/1.1/";
		private static readonly Uri bookRoot = new Uri("http://book/");
		private static readonly Regex spaceRegex = new Regex("[ \t\r\n\f]+");
		private static readonly HashSet<string> blocks = new HashSet<string>
		{
			"p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "ul", "ol", "dl", "dt", "dd", "blockquote", "pre",
			"table", "tr", "td", "th", "caption", "figure", "figcaption", "section", "article", "header", "footer",
			"aside", "nav", "hr", "br",
		};

		private readonly EPUB3RubyMode mode;
		private readonly IDocumentReadCacheService cache;
		private readonly HtmlParser parser = new HtmlParser();
		private Func<string, Stream> open;
		private Func<string, Uri> image;
		private ChapterBuilder builder;
		private string documentFolder;
		private bool started;
		private bool space;

		public EpubReader(EPUB3RubyMode mode, IDocumentReadCacheService cache)
		{
			this.mode = mode;
			this.cache = cache;
		}

		/// <summary>
		/// Images of a zipped EPUB go through the image cache; those of a folder are copied.
		/// </summary>
		public ReadResult Read(string path)
		{
			if (Directory.Exists(path))
			{
				var copyFolder = this.cache.GetCopyFolder();
				// A missing file gives null, which ReadBook uses to skip absent spine documents.
				this.open = rel => File.Exists(Path.Combine(path, rel)) ? File.OpenRead(Path.Combine(path, rel)) : null;
				this.image = rel =>
				{
					// The copy keeps the book's layout, so the target subfolder is created first;
					// a null from CopyFile gives a null Uri.
					Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(copyFolder, rel)));
					var copy = this.cache.CopyFile(rel, path, copyFolder);
					return copy == null ? null : new Uri(copy);
				};
				return this.ReadBook(Path.GetFileName(path));
			}

			// Both delegates close over zip, so they work only until this using block ends, after
			// ReadBook returns.
			using (var zip = new ZipArchive(File.OpenRead(this.cache.CopyFile(path))))
			{
				this.open = rel => zip.GetEntry(rel)?.Open();
				this.image = rel =>
				{
					using (var s = this.open(rel))
					{
						if (s == null)
						{
							return null;
						}

						// The image decoder needs a seekable stream.
						var m = new MemoryStream();
						s.CopyTo(m);
						m.Position = 0;
						return this.cache.WriteImageCache(m);
					}
				};
				return this.ReadBook(Path.GetFileNameWithoutExtension(path));
			}
		}

		private ReadResult ReadBook(string name)
		{
			var result = new ReadResult();
			this.builder = new ChapterBuilder(result, name);
			// The first rootfile's full-path, for example "OEBPS/content.opf", locates the
			// package; its folder "OEBPS/" is the base for manifest hrefs.
			var opfPath = (string)this.LoadXml("META-INF/container.xml").Descendants(containerNs + "rootfile").First().Attribute("full-path");
			var opf = this.LoadXml(opfPath);
			var opfFolder = Folder(opfPath);

			var meta = opf.Root.Element(opfNs + "metadata");
			// A repeated element, such as several creators, adds one trimmed property for each
			// occurrence.
			foreach (var m in new[] { ("title", PropertyType.Title), ("creator", PropertyType.著者), ("publisher", PropertyType.発行者), ("subject", PropertyType.Subject), ("description", PropertyType.Comment) })
			{
				foreach (var e in meta?.Elements(dcNs + m.Item1) ?? Enumerable.Empty<XElement>())
				{
					PropertyReader.Add(result.Properties, m.Item2, e.Value.Trim());
				}
			}

			var items = opf.Root.Element(opfNs + "manifest").Elements(opfNs + "item").ToList();
			// A duplicate manifest id makes ToDictionary throw.
			var hrefs = items.ToDictionary(i => (string)i.Attribute("id"), i => Resolve(opfFolder, (string)i.Attribute("href")));
			var nav = items.FirstOrDefault(i => ((string)i.Attribute("properties") ?? string.Empty).Split(' ').Contains("nav"));
			var toc = nav == null ? new Dictionary<string, (string, int)>() : this.ReadNav(hrefs[(string)nav.Attribute("id")]);

			// level lives outside the loop, so a document missing from the navigation keeps the
			// previous document's depth; the first one gets 0.
			var level = 0;
			foreach (var idref in opf.Root.Element(opfNs + "spine").Elements(opfNs + "itemref").Select(i => (string)i.Attribute("idref")))
			{
				IDocument doc;
				var href = hrefs.TryGetValue(idref, out var h) ? h : null;
				using (var s = href == null ? null : this.open(href))
				{
					if (s == null)
					{
						continue;
					}

					doc = this.parser.ParseDocument(s);
				}

				string title;
				if (toc.TryGetValue(href, out var entry))
				{
					(title, level) = entry;
				}
				else
				{
					// Example: "OEBPS/text/ch01.xhtml" with no title becomes "ch01".
					title = string.IsNullOrWhiteSpace(doc.Title) ? Path.GetFileNameWithoutExtension(href) : doc.Title.Trim();
				}

				this.builder.AddSection(title, level);
				// Set before walking so that img sources resolve against the folder of the current
				// document.
				this.documentFolder = Folder(href);
				this.Walk(doc.Body);
				this.EndParagraph();
			}

			return result;
		}

		/// <summary>
		/// The first entry of the table of contents for each document, and its depth from 0.
		/// </summary>
		private Dictionary<string, (string, int)> ReadNav(string navPath)
		{
			var toc = new Dictionary<string, (string, int)>();
			IDocument doc;
			using (var s = this.open(navPath))
			{
				doc = this.parser.ParseDocument(s);
			}

			var navs = doc.QuerySelectorAll("nav");
			// A nav with epub:type="toc" is preferred, then the first nav; with none, the result
			// is empty.
			var nav = navs.FirstOrDefault(n => n.GetAttribute("epub:type") == "toc") ?? navs.FirstOrDefault();
			foreach (var a in nav?.QuerySelectorAll("a[href]") ?? Enumerable.Empty<IElement>())
			{
				var depth = -1;
				// Starting from -1 and counting li ancestors up to nav: a → li → ol → nav gives 0,
				// one more nested li gives 1, and a link outside any li gives -1, raised to 0
				// below.
				for (var e = a.ParentElement; e != nav; e = e.ParentElement)
				{
					depth += e.LocalName == "li" ? 1 : 0;
				}

				var href = Resolve(Folder(navPath), a.GetAttribute("href"));
				// Because the fragment is dropped, "ch1.xhtml#part2" shares a key with
				// "ch1.xhtml", so only the first link to a document sets its title and depth.
				if (!toc.ContainsKey(href))
				{
					toc.Add(href, (spaceRegex.Replace(a.TextContent, " ").Trim(), Math.Max(depth, 0)));
				}
			}

			return toc;
		}

		private void Walk(INode node)
		{
			if (node is IText)
			{
				this.AddText(node.TextContent);
				return;
			}

			if (!(node is IElement e))
			{
				return;
			}

			switch (e.LocalName)
			{
				case "script":
				case "style":
					return;
				case "img":
					this.Add(() => this.builder.Image(this.image(Resolve(this.documentFolder, e.GetAttribute("src") ?? string.Empty))));
					return;
				// With mode Nothing this case does not match, so the ruby is walked as an ordinary
				// element and its rt and rp text is added inline.
				case "ruby" when this.mode != EPUB3RubyMode.Nothing:
					// Everything outside rt and rp is the base:
					// <ruby>漢<rt>かん</rt>字<rt>じ</rt></ruby> gives word "漢字" and reading "かんじ".
					var word = string.Concat(e.ChildNodes.Where(n => !(n is IElement c && (c.LocalName == "rt" || c.LocalName == "rp"))).Select(n => n.TextContent));
					var reading = string.Concat(e.Children.Where(c => c.LocalName == "rt").Select(c => c.TextContent));
					this.Add(() => this.builder.Ruby(word, reading, this.mode == EPUB3RubyMode.KanjiFirst ? word : reading));
					return;
			}

			// Block elements close the paragraph both before and after their content, so inline
			// text on either side of a div never joins the div's own text.
			var block = blocks.Contains(e.LocalName);
			if (block)
			{
				this.EndParagraph();
			}

			foreach (var child in e.ChildNodes)
			{
				this.Walk(child);
			}

			if (block)
			{
				this.EndParagraph();
			}
		}

		/// <summary>
		/// Runs of white space read as one space, and none at the start or end of a paragraph.
		/// </summary>
		private void AddText(string text)
		{
			// Only ASCII white space is collapsed; an ideographic or non-breaking space stays as
			// text.
			text = spaceRegex.Replace(text, " ");
			var trimmed = text.Trim(' ');
			if (trimmed.Length == 0)
			{
				this.space |= text.Length > 0;
				return;
			}

			this.space |= text[0] == ' ';
			this.Add(() => this.builder.Text(trimmed));
			// Example: " foo  bar " collapses to " foo bar ". The leading space is pending, so a
			// started paragraph gets " " before "foo bar". The trailing space then waits for the
			// next item.
			this.space = text[text.Length - 1] == ' ';
		}

		private void Add(Action add)
		{
			if (this.space && this.started)
			{
				this.builder.Text(" ");
			}

			add();
			this.started = true;
			this.space = false;
		}

		private void EndParagraph()
		{
			this.builder.EndParagraph(false);
			this.started = false;
			this.space = false;
		}

		private XDocument LoadXml(string path)
		{
			using (var s = this.open(path))
			{
				return XDocument.Load(s);
			}
		}

		/// <summary>
		/// "OEBPS/text/a.xhtml" is in "OEBPS/text/".
		/// </summary>
		private static string Folder(string path)
		{
			// A path with no '/' gives LastIndexOf -1 and so an empty folder: "content.opf" lies
			// at the book's root.
			return path.Substring(0, path.LastIndexOf('/') + 1);
		}

		/// <summary>
		/// The path in the book of an href relative to a folder, without its fragment.
		/// </summary>
		private static string Resolve(string folder, string href)
		{
			// The path is resolved against a fixed root URI so that ".." works, then the leading
			// '/' is cut and escapes are decoded: "OEBPS/text/" with "../img/a%20b.png#x" gives
			// "OEBPS/img/a b.png".
			return Uri.UnescapeDataString(new Uri(new Uri(bookRoot, folder), href).AbsolutePath.Substring(1));
		}
	}
}
