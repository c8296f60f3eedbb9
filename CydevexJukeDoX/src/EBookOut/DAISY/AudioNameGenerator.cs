/*
 * Hands out zero-padded eight-digit sequence names, 00000001 first, from a counter that concurrent
 * callers can share.
 */
using System.Threading;


namespace Cydevex.JukeDoX.EBookOut.DAISY
{
	class AudioNameGenerator
	{
		readonly string prefix;
		int index;

		public AudioNameGenerator( string prefix )
		{
			this.prefix = prefix;
		}


		public string GetName()
		{
			return Interlocked.Increment( ref index ).ToString( "D8" ) ?? "";
		}
	}
}
