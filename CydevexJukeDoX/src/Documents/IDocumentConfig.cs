namespace Cydevex.JukeDoX.Documents
{
	/// <summary>
	/// Where documents and playlists go. Each value is the current one when read.
	/// </summary>
	public interface IDocumentConfig
	{
		/// <summary>
		/// The playlist saved at exit and loaded at start.
		/// </summary>
		string DefaultPlayListPath { get; }

		/// <summary>
		/// The folder of new and pasted documents.
		/// </summary>
		string NewFileFolder { get; }

		string PlayListDescription { get; }

		string PlayListExtension { get; }
	}
}
