/*
 * Saves the word list as XML, one entry element per word inside mute and entries elements,
 * overwriting the file at FilePath.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Cydevex.Voices.Dictionary;
using System.Xml;

namespace Cydevex.JukeDoX.Voices.Mute
{
    public class MuteDictionaryWriter
    {
        public MuteDictionaryWriter(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        public void Write(IEnumerable<VoiceDictionaryEntry> es)
        {
            var doc = CreateXml(es);
            using (StreamWriter writer = File.CreateText(FilePath)) {
                using (var xw = XmlWriter.Create(writer))
                {
                    doc.Save(xw);
                }
            }
        }

        private XDocument CreateXml(IEnumerable<VoiceDictionaryEntry> es)
        {
            var entries = es.Select(CreateEntry).ToArray();

            return new XDocument(new XElement(DocumentFormat.Root, new XElement(DocumentFormat.Entries, entries)));
        }

        private XElement CreateEntry(VoiceDictionaryEntry item)
        {
            // Only the word is written, e.g. <entry>ABC</entry>; reading, kind and option are
            // dropped, matching the defaults MuteDictionaryReader fills back in.
            return new XElement(DocumentFormat.Entry){ Value = item.Word };
        }
    }
}
