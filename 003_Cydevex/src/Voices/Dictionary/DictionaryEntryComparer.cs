using System;
using System.Collections.Generic;

namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// 単語の並び順 (序数比較、null は先頭)。
    /// </summary>
    public class DictionaryEntryComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return StringComparer.Ordinal.Compare(x, y);
        }
    }
}
