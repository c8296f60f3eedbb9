namespace Cydevex.JukeDoX.Documents.Chapter
{
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// One paragraph.
	/// </summary>
	public class Contents : List<Content>
	{
		public Contents()
		{
		}

		public Contents(IEnumerable<Content> contents)
			: base(contents)
		{
		}

		/// <summary>
		/// The paragraph's text; images add nothing.
		/// </summary>
		public string Text => string.Concat(this.Where(c => c.ContentType == ContentType.Text).Select(c => c.Text));
	}
}
