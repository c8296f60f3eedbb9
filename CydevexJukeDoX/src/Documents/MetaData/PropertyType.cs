namespace Cydevex.JukeDoX.Documents.MetaData
{
	/// <summary>
	/// Kinds of document metadata.
	/// </summary>
	public enum PropertyType
	{
		Title,
		Subject,
		Keywords,
		Comment,
		作者,
		著者,
		発行者,
		管理者,
	}
}
