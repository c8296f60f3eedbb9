/*
 * Gathers the files of a DAISY book in one root directory. Chapter writers get numbered XHTML and
 * SMIL documents, synthesized audio and copied resources from it, and it keeps the NCC and a
 * running audio total. Save comes last: it finalizes the NCC from that total and its body, then
 * writes every document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Linq;
using System.Xml;
using Cydevex.JukeDoX.Voices;
using Cydevex.Voices;
using Cydevex.Audio;
using Cydevex.JukeDoX.ChapterList;

namespace Cydevex.JukeDoX.EBookOut.DAISY
{
    internal class DaisyPackage : IDaisyPackage
    {
        private readonly string rootDir;
        private readonly IVoiceService voice;
        private readonly VoiceEncoder encoder;
        private readonly AudioNameGenerator audioName;
        private readonly DaisyInfo info;

        public IList<DaisyXHtml> Htmls { get; } = new List<DaisyXHtml>();
        public IList<DaisySmil> Smils { get; } = new List<DaisySmil>();



        /// <summary>
        /// The NCC gets the book metadata here, so those entries precede the counts FillMetaData
        /// adds later.
        /// </summary>
        public DaisyPackage(string rootDir, DaisyInfo info, IVoiceService voice,VoiceEncoder encoder)
        {
            this.rootDir = rootDir;
            this.info = info;

            this.audioName = new AudioNameGenerator("");
            this.voice = voice;
            this.encoder = encoder;
            Ncc = new DaisyNcc(new ElementIdGenerator("navi-"));
            Ncc.SetMetaData(info);

        }

        public ITextSplitter Splitter { get { return voice.Splitter; } }



        public DaisyNcc Ncc { get;
        }
        private TimeSpan TotalTime { get; set; }


        /// <summary>
        /// Numbers by list size before adding: the first call gives text1.html with ids prefixed
        /// text1-, the next text2.html; AddSmil does the same with smil1.smil.
        /// </summary>
        public DaisyXHtml AddXHtml(JDXChapter chapter)
        {
            var xhtml = new DaisyXHtml(String.Format("text{0}.html", this.Htmls.Count + 1),new ElementIdGenerator(String.Format("text{0}-", this.Htmls.Count+1)));
            xhtml.SetTitle(chapter.Name);
            xhtml.SetIdentifier(info.Identifier);
            Htmls.Add(xhtml);


            return xhtml;
        }
        public DaisySmil AddSmil(JDXChapter chapter)
        {
            var smil = new DaisySmil(String.Format("smil{0}.smil", this.Smils.Count + 1),new ElementIdGenerator(String.Format("smil{0}-", this.Smils.Count+1)));
            smil.SetTitle(chapter.Name);
            smil.SetIdentifier(info.Identifier);
            this.Smils.Add(smil);
            return smil;
        }

        /// <summary>
        /// Returns just the file name, which resolves against rootDir, where the documents are also
        /// written.
        /// </summary>
        public string SaveResource(Uri source)
        {
            var path = source.LocalPath;
            var filename = Path.GetFileName(path);

            var newPath = Path.Combine(this.rootDir, filename);

            // A resource already copied is copied again; different files with one name still
            // share it.
            File.Copy(path, newPath, true);
            return filename;
        }

        /// <summary>
        /// Each piece's setting is parsed from textBefore plus the pieces already spoken, so
        /// settings in earlier text carry forward. Example: textBefore "A", pieces "B" and "C"
        /// parse contexts "A" then "AB".
        /// </summary>
        public AudioInfo SaveAudio(string text, string textBefore)
        {
            var context = new StringBuilder(textBefore);

            var pieces = voice.Splitter.Split(text);
            var wavebuffer = new LinkedList<byte[]>();
            var duration = TimeSpan.Zero;
            foreach (var piece in pieces)
            {
                var setting = voice.ParseSetting(context.ToString(), voice.Setting);
                var synthed = voice.Synth(piece,ref setting);
                
                // Duration assumes 22050 Hz, 16-bit mono; the sum also feeds TotalTime for the
                // NCC.
                duration += Cydevex.Audio.Util.WaveInfo.GetTotalTime(synthed.WaveBuffer, 22050, 16, 1);
             
                wavebuffer.AddLast(synthed.WaveBuffer);
                context.Append(piece);
            }
            TotalTime += duration;

            var path = Path.Combine(rootDir, audioName.GetName());
            // The name comes from the path the encoder returns, not the one requested.
            var saved = encoder.SaveWave(wavebuffer.SelectMany(i => i).ToArray(), path);

            return new AudioInfo(Path.GetFileName(saved),TimeSpan.Zero,duration);
        }

        public void Save()
        {
            // Runs here because it counts the finished NCC body.
            Ncc.FillMetaData(TotalTime.ToString(@"hh\:mm\:ss"));
            SaveXml(Ncc.Document, "ncc.html");
            foreach (var item in Htmls)
            {
                SaveXml(item.Document, item.FileName);
            }
            foreach (var item in Smils)
            {
                SaveXml(item.Document, item.FileName);
            }
        }

        private void SaveXml(XDocument doc,string filename)
        {
            var path = Path.Combine(rootDir, filename);
            // UTF-8 without a byte order mark, indented, replacing any existing file.
            var setting = new XmlWriterSettings();
            setting.Encoding = new UTF8Encoding(false);
            setting.Indent = true;
            using (
                var w = XmlWriter.Create(path,setting))
                doc.Save(w);
        }

    }
}
