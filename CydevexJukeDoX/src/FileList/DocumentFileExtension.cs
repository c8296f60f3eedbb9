/*
 * Picks a display title for a document file: its Title property, else its Subject property, else
 * the file name without extension, which is also used when no document is loaded.
 */
using System;
using System.Linq;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Documents.MetaData;



namespace Cydevex.JukeDoX.FileList
{
    public static class DocumentFileExtension
    {
        public static string GetTitle( this DocumentFile file )
        {
            var p = file.Document?.Properties;

            // Order sets precedence: Title wins over Subject when both exist.
            PropertyType[] ptypes = { PropertyType.Title, PropertyType.Subject };
            foreach ( var item in ptypes )
            {
                var prop = p?.FirstOrDefault( e => { return e.Type == item; } );
                if ( prop != null ) { return prop.Value; }
            }

            return System.IO.Path.GetFileNameWithoutExtension( file.FilePath );
        }
    }
}
