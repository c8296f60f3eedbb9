namespace Cydevex.JukeDoX.Documents
{
	using Cydevex.JukeDoX.Documents.EPUB;
	using Cydevex.JukeDoX.Documents.Reader;
	using Cydevex.JukeDoX.Documents.Texts.Text;
	using System;
	using System.IO;
	using System.Linq;

	/// <summary>
	/// Picks the reader for a document by its file extension.
	/// </summary>
	public class ReaderSelector
	{
		private readonly ReaderSetting setting;
		private readonly IDocumentReadCacheService cache;
		private readonly Tuple<string, string, Func<IDocumentReader>>[] readers;

		public ReaderSelector(ReaderSetting setting, IDocumentReadCacheService cache)
		{
			this.setting = setting;
			this.cache = cache;
			// Description, extension and a new reader for each supported format.
			this.readers = new[]
			{
				Tuple.Create<string, string, Func<IDocumentReader>>("テキスト文書", ".txt", () => new AozoraTextReader(this.setting.TextAozoraRubyMode)),
				Tuple.Create<string, string, Func<IDocumentReader>>("Word 文書", ".docx", () => new DocxReader(this.setting.DocxReplaceRuby, this.cache)),
				Tuple.Create<string, string, Func<IDocumentReader>>("Excel ブック", ".xlsx", () => new XlsxReader(this.setting.XlsxReplaceRuby, this.cache)),
				Tuple.Create<string, string, Func<IDocumentReader>>("PDF 文書", ".pdf", () => new PdfReader(this.setting.PdfOutlineMode, this.cache)),
				Tuple.Create<string, string, Func<IDocumentReader>>("EPUB 電子書籍", ".epub", () => new EpubReader(this.setting.EPUB3RubyMode, this.cache)),
			};
		}

		/// <summary>
		/// Every supported format, then each format on its own, as open-dialog filters.
		/// </summary>
		public Tuple<string, string>[] AllFilter =>
			new[] { this.AllTypeFilter }
			.Concat(this.readers.Select(r => Tuple.Create(r.Item1, "*" + r.Item2)))
			.ToArray();

		public Tuple<string, string> AllTypeFilter =>
			Tuple.Create("対応文書", string.Join(";", this.readers.Select(r => "*" + r.Item2)));

		/// <summary>
		/// A new reader for the file, or null when no reader supports it.
		/// </summary>
		public IDocumentReader Select(string path)
		{
			// Extensions name files only; a folder is read only as an unpacked EPUB.
			if (Directory.Exists(path))
			{
				return this.IsSpecialFolder(path) ? new EpubReader(this.setting.EPUB3RubyMode, this.cache) : null;
			}

			var ext = Path.GetExtension(path);
			return this.readers
				.FirstOrDefault(r => string.Equals(r.Item2, ext, StringComparison.OrdinalIgnoreCase))?
				.Item3();
		}

		/// <summary>
		/// A folder holding an unpacked EPUB (META-INF/container.xml), which opens as one document.
		/// </summary>
		public bool IsSpecialFolder(string folder)
		{
			return File.Exists(Path.Combine(folder, "META-INF", "container.xml"));
		}
	}
}
