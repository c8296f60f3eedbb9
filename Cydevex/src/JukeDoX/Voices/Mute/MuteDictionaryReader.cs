/*
 * Loads the mute word list from an XML file, turning each entry element into a dictionary entry
 * that carries only a word.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Cydevex.IO;
using Cydevex.Voices.Dictionary;

namespace Cydevex.JukeDoX.Voices.Mute
{
    public class MuteDictionaryReader
    {
        public MuteDictionaryReader(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        public IEnumerable<VoiceDictionaryEntry> Read()
        {
            string text = LoadText();
            // A blank path, a missing file or empty text gives an empty sequence instead of an
            // error; malformed XML still makes XDocument.Parse throw.
            if (string.IsNullOrEmpty(text))
            {
                return System.Linq.Enumerable.Empty<VoiceDictionaryEntry>();
            }

            return this.Parse(XDocument.Parse(text));
        }

        private string LoadText()
        {
            if (string.IsNullOrWhiteSpace(FilePath))
            {
                return null;
            }
            if (!System.IO.File.Exists(FilePath))
            {
                return null;
            }
            using (var stream = System.IO.File.OpenRead(FilePath)) {
                return stream.ReadAsText();
            }
        }

        private IEnumerable<VoiceDictionaryEntry> Parse(XDocument doc)
        {
            // Takes entry elements from every entries element under the root without checking the
            // root's name; the query is deferred, so each enumeration builds new entry objects.
            return from e in doc.Root.Elements(DocumentFormat.Entries).SelectMany((XElement e) => e.Elements(DocumentFormat.Entry))
                   select new VoiceDictionaryEntry
                   {
                       Word = e.Value,
                       Reading = "",
                       Kind = VoiceDictionaryEntryKinds.Unknown,
                       Option = VoiceDictionaryEntryOptions.None
                   };
        }
    }
}
