/*
 * Converts a WPF TextRange into a DocumentRange by turning its start and end positions into
 * paragraph offsets.
 */
namespace Cydevex.JukeDoX.Documents
{
	using System.Windows.Documents;

	public static class TextRangeExtension
	{
		public static DocumentRange GetDocumentRange(this TextRange tr)
		{
			ParagraphOffset start = tr.Start.GetParagraphOffset();
			ParagraphOffset end = tr.End.GetParagraphOffset();
			return new DocumentRange(start, end);
		}
	}
}
