namespace Cydevex.JukeDoX.Documents
{
	public interface ISaveDocumentDialogService
	{
		/// <summary>
		/// Asks where to save, proposing a name near the given path; null when cancelled.
		/// </summary>
		string ShowSaveDocument(string name);
	}
}
