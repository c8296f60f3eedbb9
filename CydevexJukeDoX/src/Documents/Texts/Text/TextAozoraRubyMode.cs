namespace Cydevex.JukeDoX.Documents.Texts.Text
{
	/// <summary>
	/// How Aozora Bunko ruby (｜漢字《かんじ》) in a text file is read.
	/// </summary>
	public enum TextAozoraRubyMode
	{
		/// <summary>
		/// 何もしない (the notation stays in the text)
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
