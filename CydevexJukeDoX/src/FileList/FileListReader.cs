/*
 * Loads a saved playlist: a first line #N holding the last selected index, then one line per
 * document as title,path[,saveflag]. GetItems reads the file twice, once for entries and once for
 * the index. Entries are best-effort. A missing file, a read error or a bad line yields no entry
 * instead of an exception, and lines naming a file or folder that no longer exists are skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.IO;



namespace Cydevex.JukeDoX.FileList
{
    public class FileListEntry
    {
        public String Title { get; set; }
        public String Path { get; set; }
        public bool SaveFlag { get; set; }
    }


    public class PlaylistData
    {
        public FileListEntry[] Entries { get; set; }
        public int LastIndex { get; set; }
    }


    public class FileListReader : IFileListReader
    {
        static readonly char delimiter = ',';
        /// <summary>
        /// Matches the header line only, such as #3 or #-1; the number may be negative.
        /// </summary>
        static readonly string indexPtn = @"^#(?<num>-?\d+)$";


        public PlaylistData GetItems( string playlistFile )
        {
            return new PlaylistData()
            {
                Entries   = GetEntries( playlistFile ).ToArray(),
                LastIndex = GetLastIndex( playlistFile )
            };
        }


        IEnumerable<FileListEntry> GetEntries( string path )
        {
            // No path or no file gives an empty list, as does any failure while reading.
            if ( string.IsNullOrWhiteSpace( path ) ) { return Enumerable.Empty<FileListEntry>(); }
            if ( !File.Exists( path ) ) { return Enumerable.Empty<FileListEntry>(); }

            try
            {
                return ReadEntries( path );
            }
            catch ( Exception )
            {
                return Enumerable.Empty<FileListEntry>();
            }
        }

        IEnumerable<FileListEntry> ReadEntries( string path )
        {
            using ( FileStream fstrm = File.OpenRead( path ) )
            using ( TextReader reader = fstrm.ReadAsText().ToTextReader() )
            {
                // The lines are already in memory when the reader is disposed; the header line has
                // one field, so CreateEntry drops it.
                return GetLines( reader ).Select( s => CreateEntry( s ) ).Where( i => i != null );
            }
        }

        static IEnumerable<string> GetLines( TextReader reader )
        {
            // Splitting on Environment.NewLine with RemoveEmptyEntries drops blank lines.
            return reader.ReadToEnd().Split
            ( new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries );
        }

        FileListEntry CreateEntry( string s )
        {
            try
            {
                if ( string.IsNullOrWhiteSpace( s ) ) { return null; }

                // Field 0 is the title, field 1 the path, field 2 the optional save flag.
                string[] fields = s.Split( delimiter );

                if ( fields.Length < 2 ) { return null; }

                var fpath = GetPath( fields[ 1 ] );
                // Entries whose file or folder document no longer exists are dropped on load.
                if ( !File.Exists( fpath ) && !Directory.Exists( fpath ) ) { return null; }

                return new FileListEntry()
                {
                    Title    = fields[ 0 ],
                    Path     = fpath,
                    SaveFlag = GetSaveFlag( fields )
                };
            }
            catch ( Exception )
            {
                return null;
            }
        }

        string GetPath( string v )
        {
            // Surrounding quotes are removed and the path is Unicode-normalized to form C before
            // the existence check.
            return v.Trim( '"' ).Normalize();
        }

        bool GetSaveFlag( string[] fields )
        {
            if ( fields.Length >= 3 )
            {
                var svstr = fields[ 2 ].Trim( '"' );
                var saveFlag = false;
                // Accepts True or False in any case; anything else, or no third field, reads as
                // false.
                if ( Boolean.TryParse( svstr, out saveFlag ) ) { return saveFlag; }
            }
            return false;
        }


        public int GetLastIndex( string path )
        {
            // -1 means there is no playlist file at all.
            if ( string.IsNullOrWhiteSpace( path ) ) { return -1; }
            if ( !File.Exists( path ) ) { return -1; }

            return ReadLastIndex( path );
        }

        int ReadLastIndex( string path )
        {
            using ( FileStream fstrm = File.OpenRead( path ) )
            using ( TextReader reader = fstrm.ReadAsText().ToTextReader() )
            {
                var fline = reader.ReadLine();
                // Only the first line is read.
                return TryGetIndex( fline );
            }
        }

        int TryGetIndex( string fline )
        {
            try
            {
                // A null first line makes Match throw, which lands in the catch. Any missing or
                // unparsable header, including a number too large for Int32, gives 0. Example: #12
                // gives 12, #-1 gives -1, #x gives 0.
                var m = Regex.Match( fline, indexPtn );
                if ( m.Success )
                {
                    return Int32.Parse( m.Groups[ "num" ].Value );
                }
                return 0;
            }
            catch ( System.Exception )
            {
                return 0;
            }
        }
    }
}
