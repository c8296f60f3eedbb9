using System;
using System.IO;
using System.Linq;

namespace Cydevex.JukeDoX.Recording {
	public static class FilePathUtil {
		/// <summary>
		/// Replaces invalid file name characters with underscores, then keeps at most maxLength characters.
		/// </summary>
		public static string GetFileName( string text , int maxLength ) {
			return new string( text.Select( FixPathChar )
					.Take( maxLength )
					.ToArray() );
		}

		public static string FixName( string name ) {
			return new string( name.Select( FixPathChar )
					.ToArray() );
		}

		private static char FixPathChar( char arg ) {
			if ( Path.GetInvalidFileNameChars().Contains( arg ) ) return '_';

			return arg;
		}
	}
}
