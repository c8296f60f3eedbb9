namespace Cydevex.JukeDoX.Documents
{
	using Cydevex.JukeDoX.Documents.Writer;
	using System;
	using System.IO;
	using System.Linq;

	/// <summary>
	/// Picks the writer for a save path by its file extension.
	/// </summary>
	public class WriterSelector
	{
		private readonly Tuple<string, string, Func<IDocumentWriter>>[] writers =
		{
			Tuple.Create<string, string, Func<IDocumentWriter>>("Word文書", ".docx", () => new DocxWriter()),
		};

		/// <summary>
		/// Save-dialog filters, the default format first.
		/// </summary>
		public Tuple<string, string>[] Filter => this.writers.Select(w => Tuple.Create(w.Item1, "*" + w.Item2)).ToArray();

		/// <summary>
		/// Null when no writer supports the extension.
		/// </summary>
		public IDocumentWriter Select(string path)
		{
			var ext = Path.GetExtension(path);
			return this.writers
				.FirstOrDefault(w => string.Equals(w.Item2, ext, StringComparison.OrdinalIgnoreCase))?
				.Item3();
		}
	}
}
