namespace Cydevex.JukeDoX.Documents
{
	using Cydevex.JukeDoX.FileList;
	using System;
	using System.IO;
	using System.Threading.Tasks;

	/// <summary>
	/// Saves a document, after writing the editor's edits back to it.
	/// </summary>
	public class DocumentSaver
	{
		private readonly WriterSelector selector;
		private readonly ISaveDocumentDialogService dialog;

		public DocumentSaver(WriterSelector selector, ISaveDocumentDialogService dialog)
		{
			this.selector = selector;
			this.dialog = dialog;
		}

		/// <summary>
		/// Writes over the file itself; null when no writer supports its format.
		/// </summary>
		public async Task<string> Overwrite(DocumentFile file)
		{
			var path = await this.Write(file.Document, file.FilePath);
			if (path != null)
			{
				file.Document.MarkSaved();
			}

			return path;
		}

		/// <summary>
		/// Asks for a new path, proposing a .docx beside the file, or in Documents for a temporary
		/// file, whose folder is deleted at exit; null when cancelled or when no writer supports
		/// the chosen format.
		/// </summary>
		public async Task<string> CreateNew(DocumentFile file)
		{
			var proposed = Path.ChangeExtension(file.FilePath, ".docx");
			if (file.IsTemp)
			{
				proposed = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), Path.GetFileName(proposed));
			}

			var path = this.dialog.ShowSaveDocument(proposed);
			if (path == null)
			{
				return null;
			}

			return await this.Write(file.Document, path);
		}

		private async Task<string> Write(DocumentData document, string path)
		{
			var writer = this.selector.Select(path);
			if (writer == null)
			{
				return null;
			}

			document.WriteBack();
			await Task.Run(() => writer.Write(document, path));
			return path;
		}
	}
}
