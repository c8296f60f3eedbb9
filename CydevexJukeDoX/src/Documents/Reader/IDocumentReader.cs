namespace Cydevex.JukeDoX.Documents.Reader
{
	using Cydevex.JukeDoX.ChapterList;
	using System.Collections.Generic;

	/// <summary>
	/// Reads one kind of document into chapters. A reader is used for one load; one that holds
	/// resources is IDisposable.
	/// </summary>
	public interface IDocumentReader
	{
		/// <summary>
		/// Runs off the UI thread and builds no WPF object. Throws when the file cannot be read.
		/// </summary>
		ReadResult Read(string path);
	}

	public class ReadResult
	{
		public JDXChapterTree ChapterTree { get; } = new JDXChapterTree();

		public DocumentProperty Properties { get; } = new DocumentProperty();

		/// <summary>
		/// The ruby found in the document, in document order.
		/// </summary>
		public IList<RubyPair> Rubies { get; } = new List<RubyPair>();
	}

	/// <summary>
	/// A word and its ruby reading, found at Offset in the text of Chapter (JDXChapter.ToString).
	/// </summary>
	public class RubyPair
	{
		public RubyPair(string word, string reading, JDXChapter chapter, int offset)
		{
			this.Word = word;
			this.Reading = reading;
			this.Chapter = chapter;
			this.Offset = offset;
		}

		public string Word { get; }

		public string Reading { get; }

		public JDXChapter Chapter { get; }

		public int Offset { get; }
	}
}
