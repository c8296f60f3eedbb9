namespace Cydevex.JukeDoX.Documents
{
	using System.IO;

	public class DocumentConfig : IDocumentConfig
	{
		private readonly IAppFolderService folder;

		public DocumentConfig(IAppFolderService folder)
		{
			this.folder = folder;
		}

		public string DefaultPlayListPath => Path.Combine(this.folder.UserRomingFolder, "playlist." + this.PlayListExtension);

		/// <summary>
		/// Under the temp folder, as new documents are temporary until saved.
		/// </summary>
		public string NewFileFolder => Path.Combine(this.folder.TempFolder, "new");

		public string PlayListDescription => "JukeDoXプレイリスト";

		public string PlayListExtension => "jdxpl";
	}
}
