namespace Cydevex.JukeDoX.Documents
{
	using Cydevex.JukeDoX.ChapterList;
	using Cydevex.JukeDoX.Documents.Reader;
	using System.Collections.Generic;

	public interface IAutoRubySaver
	{
		/// <summary>
		/// Registers the ruby of a loaded document when the setting asks for it; returns how many
		/// words were registered.
		/// </summary>
		int Register(JDXChapterTree tree, IEnumerable<RubyPair> rubies);
	}
}
