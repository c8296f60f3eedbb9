using System;
using System.IO;
using System.Text;
using Cydevex.JukeDoX.Voices.FineSpeech.UserDictionary;

namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// Writes the export file: one entry a line, word, reading, kind name and option separated by
    /// tabs.
    /// </summary>
    public class DictionaryWriter : IDictionaryWriter, IDisposable
    {
        private readonly StreamWriter writer;

        public DictionaryWriter(string path)
        {
            writer = new StreamWriter(path, false, new UTF8Encoding(true));
        }

        public void Write(IVoiceDictionary dic)
        {
            foreach (var e in dic)
            {
                writer.WriteLine(string.Join("\t", e.Word, e.Reading, KindParser.GetName((int)e.Kind), (int)e.Option));
            }
        }

        public void Dispose()
        {
            writer.Dispose();
        }
    }
}
