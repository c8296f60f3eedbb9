/*
 * Saves the playlist in the format FileListReader loads: a #index header, then one
 * FileName,FilePath,IsEditting line per non-temporary file, replacing any existing file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;


namespace Cydevex.JukeDoX.FileList
{
	public class FileListWriter : IFileListWriter
	{
		readonly DocumentFileComposer composer;


		public FileListWriter()
		{
			composer = new DocumentFileComposer();
		}


		public void Write( string path, IEnumerable<DocumentFile> fl, int index )
		{
			var dir = Path.GetDirectoryName( path );
			// A root path has no parent directory, and nothing is written.
			if ( dir == null ) { return; }

			Directory.CreateDirectory( dir );

			using ( StreamWriter w = new StreamWriter( path, false, Encoding.UTF8 ) )
			{
				w.WriteLine( string.Format( "#{0}", index ) );

				foreach ( var f in fl.Where( f => !f.IsTemp ) )
				{
					w.WriteLine( composer.Compose( f ) );
				}

				w.Flush();
			}
		}
	}

	class DocumentFileComposer
	{
		public string Compose( DocumentFile f )
		{
			// bool.ToString gives True or False, which the reader's TryParse accepts.
			return f.FileName + "," + f.FilePath + "," + f.IsEditting.ToString();
		}
	}
}
