/*
 * Splits text just after any of several delimiters, keeping each delimiter on its piece, using one
 * compiled regex; whitespace-only pieces are dropped.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.JukeDoX.Recording
{
    class RecordingDelimiterSplitter
    {
        readonly IList<string> delim;
        readonly Regex regex;

        public RecordingDelimiterSplitter(IList<string> delim)
        {
            this.delim = delim;
            var pattern = CreatePattern(delim);
            regex = new Regex(pattern, RegexOptions.Compiled);
        }

        static string CreatePattern(IList<string> delim)
        {
            var detail = delim
                .AsEnumerable()
                .Select(d => Escape(d))
                .Select(d => "(?:" + d + ")")
                .ToArray();

            var or = string.Join("|", detail);
            // Zero-width lookbehind splits after a match: with "." and "!", "Hi. Go!" yields
            // "Hi.", " Go!" and an empty tail.
            return "(?<=" + or + ")";
        }

        static string Escape(string d)
        {
            // Newline is matched as a bare line feed, so any preceding carriage return stays with
            // its piece.
            if (d == Environment.NewLine)
            {
                return "\n";
            }

            return Regex.Escape(d);
        }

        public IEnumerable<string> Split(string origtext)
        {
            return regex.Split(origtext).Where(t => !string.IsNullOrWhiteSpace(t));
        }
    }
}
