/*
 * Stores one audio clip's relative path with its start and end times, and renders both times as
 * NPT clock strings.
 */
using System;



namespace Cydevex.JukeDoX.EBookOut.DAISY
{
	class AudioInfo
	{
		public AudioInfo( string relpath, TimeSpan start, TimeSpan end )
		{
			RelPath = relpath;
			Start   = start;
			End     = end;
		}

		public string   RelPath { get; }
		public TimeSpan Start   { get; }
		public TimeSpan End     { get; }

		public string NptStart => ToNpt( Start );
		public string NptEnd   => ToNpt( End );

		/// <summary>
		/// Invariant culture keeps a period as the decimal separator whatever the system locale is.
		/// </summary>
		string ToNpt( TimeSpan ts )
		{
			// Written as seconds.milliseconds, for example 1.5 s gives "npt=1.500s".
			var s = ts.TotalSeconds.ToString( "0.000", System.Globalization.CultureInfo.InvariantCulture );
			return $"npt={s}s";
		}
	}
}
