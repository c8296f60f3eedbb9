using System;
using System.Collections.Generic;

namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// The sort order of words: ordinal, null first.
    /// </summary>
    public class DictionaryEntryComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return StringComparer.Ordinal.Compare(x, y);
        }
    }
}
