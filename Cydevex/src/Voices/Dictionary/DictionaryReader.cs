/*
 * Turns a tab-separated text stream into dictionary entries, one for each non-blank line, with the
 * columns word, reading, kind and option. The whole stream is read eagerly into a list. Dispose
 * closes the TextReader the reader was given, so the reader owns it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cydevex.JukeDoX.Voices.FineSpeech.UserDictionary;

namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// Reads the export file DictionaryWriter writes. Blank lines are skipped; missing columns get
    /// their defaults.
    /// </summary>
    public class DictionaryReader : IDictionaryReader, IDisposable
    {
        private readonly TextReader reader;

        public DictionaryReader(TextReader reader)
        {
            this.reader = reader;
        }

        public IEnumerable<VoiceDictionaryEntry> GetEntries()
        {
            var entries = new List<VoiceDictionaryEntry>();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                // A line without tabs yields only the word, and columns after the fourth are
                // ignored. A non-numeric option column makes int.Parse throw, which ends the whole
                // read.
                var cols = line.Split('\t');
                entries.Add(new VoiceDictionaryEntry
                {
                    Word = cols[0],
                    Reading = cols.Length > 1 ? cols[1] : "",
                    Kind = cols.Length > 2 ? (VoiceDictionaryEntryKinds)KindParser.Parse(cols[2]) : VoiceDictionaryEntryKinds.Unknown,
                    Option = cols.Length > 3 ? (VoiceDictionaryEntryOptions)int.Parse(cols[3]) : VoiceDictionaryEntryOptions.None,
                });
            }
            return entries;
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
