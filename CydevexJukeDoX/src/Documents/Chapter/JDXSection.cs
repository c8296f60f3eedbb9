namespace Cydevex.JukeDoX.Documents.Chapter
{
	using System.Collections.Generic;

	/// <summary>
	/// The paragraphs of a section chapter.
	/// </summary>
	public class JDXSection
	{
		public Paragraphs Paragraphs { get; } = new Paragraphs();

		public IEnumerable<Contents> GetParagraphs()
		{
			return this.Paragraphs;
		}
	}
}
