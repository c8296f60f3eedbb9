namespace Cydevex.JukeDoX.Documents
{
	using System;
	using System.IO;

	/// <summary>
	/// Copies of opened files and their images under the app's temp folder, so that readers work
	/// on copies.
	/// </summary>
	public interface IDocumentReadCacheService
	{
		string CopyFile(string filepath);

		string GetCopyFolder();

		string CopyFile(string relPath, string origFolder, string copyFolder);

		/// <summary>
		/// The image as a PNG file; null when it cannot be decoded.
		/// </summary>
		Uri WriteImageCache(Stream imageSourceStream);
	}
}
