/*
 * Pairs one symbol, held as a single char, with LandHplus, X_SAMPA and a description.
 */
using System;


namespace Cydevex.Voices.Phonetic
{
	public class IPA
	{
		public Char UNICODE { get; private set; }
		public string LandHplus { get; private set; }
		public string X_SAMPA { get; private set; }
		public string Description { get; private set; }
	}
}
