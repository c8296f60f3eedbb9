namespace Cydevex.JukeDoX.Documents
{
	using Cydevex.JukeDoX.Documents.Chapter;
	using System.Collections.Generic;
	using System.Windows.Documents;

	/// <summary>
	/// A chapter shown as a WPF section, linked to the chapter's model.
	/// </summary>
	public interface IChapterSync
	{
		Section Section { get; }

		IEnumerable<Paragraph> Paragraphs { get; }

		Paragraph Get(Contents c);

		Paragraph Get(JDXTableCell c);

		/// <summary>
		/// Writes the section's text back to the model.
		/// </summary>
		void Save();
	}
}
