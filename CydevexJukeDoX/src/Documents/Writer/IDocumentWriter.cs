namespace Cydevex.JukeDoX.Documents.Writer
{
	public interface IDocumentWriter
	{
		/// <summary>
		/// Writes the document's chapters to path, replacing any file there.
		/// </summary>
		void Write(DocumentData document, string path);
	}
}
