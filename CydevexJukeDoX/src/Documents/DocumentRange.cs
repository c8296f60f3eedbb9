/*
 * Marks a span between two paragraph offsets and turns it into a WPF TextRange, built anew on each
 * call from the offsets' text pointers.
 */
namespace Cydevex.JukeDoX.Documents
{
	using System.Windows.Documents;

	public class DocumentRange
	{
		public DocumentRange(ParagraphOffset from, ParagraphOffset to)
		{
			this.From = from;
			this.To = to;
		}

		public ParagraphOffset From { get; }

		public ParagraphOffset To { get; }

		public TextRange GetTextRange()
		{
			return new TextRange(this.From.GetTextPointer(), this.To.GetTextPointer());
		}
	}
}
