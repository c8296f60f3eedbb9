namespace Cydevex.JukeDoX.Documents.EPUB
{
	/// <summary>
	/// How ruby in an EPUB document is read.
	/// </summary>
	public enum EPUB3RubyMode
	{
		/// <summary>
		/// 何もしない
		/// </summary>
		Nothing,
		/// <summary>
		/// 書き優先 (the base text is kept, the reading dropped)
		/// </summary>
		KanjiFirst,
		/// <summary>
		/// 読み優先 (the reading replaces the base text)
		/// </summary>
		ReadingFirst,
	}
}
