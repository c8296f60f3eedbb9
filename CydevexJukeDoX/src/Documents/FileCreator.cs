/*
 * Creates a text file in the configured folder, creating the folder first if it is missing, under
 * the first free numbered name. One name pattern is used for blank files and another for files
 * seeded with given text. Each method returns the full path of the file it created.
 */
namespace Cydevex.JukeDoX.Documents
{
	using System.IO;

	public class FileCreator
	{
		private IDocumentConfig conf;

		public FileCreator(IDocumentConfig conf)
		{
			this.conf = conf;
		}

		public string CreateNewFile()
		{
			var dir = Directory.CreateDirectory(this.conf.NewFileFolder);
			var path = GetNewPath(dir.FullName);
			using (var f = File.CreateText(path))
			{
				f.Write(string.Empty);
			}

			return path;
		}

		public string CreateNewFile(string initialText)
		{
			var dir = Directory.CreateDirectory(this.conf.NewFileFolder);
			var path = GetPastePath(dir.FullName);
			using (var f = File.CreateText(path))
			{
				f.Write(initialText);
			}

			return path;
		}

		private string GetNewPath(string directory)
		{
			// Numbers start at 1 and rise until no file has that name. For example, if names 1 and
			// 2 exist, the path with 3 is returned.
			int i = 1;
			string name;
			string path;
			while (true)
			{
				name = string.Format("新規文書{0}.txt", i);
				path = Path.Combine(directory, name);
				if (File.Exists(path) == false)
				{
					break;
				}

				i += 1;
			}

			return path;
		}

		private string GetPastePath(string directory)
		{
			int i = 1;
			string name;
			string path;
			while (true)
			{
				name = string.Format("貼り付け文書{0}.txt", i);
				path = Path.Combine(directory, name);
				if (File.Exists(path) == false)
				{
					break;
				}

				i += 1;
			}

			return path;
		}
	}
}
