namespace Cydevex.JukeDoX.Documents
{
	using System.Windows.Documents;

	/// <summary>
	/// A position in a paragraph, held as the paragraph's text before it.
	/// </summary>
	public class ParagraphOffset
	{
		public ParagraphOffset(Paragraph p, string offsetText)
		{
			this.Paragraph = p;
			this.OffsetText = offsetText;
		}

		public Paragraph Paragraph { get; }

		public string OffsetText { get; }

		public TextPointer GetTextPointer()
		{
			return this.Paragraph.ContentStart.GetTextPositionAtOffset(this.OffsetText.Length);
		}
	}
}
