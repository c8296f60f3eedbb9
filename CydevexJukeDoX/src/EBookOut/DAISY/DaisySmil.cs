/*
 * Builds one SMIL 1.0 document per chapter: a head holding a dc:format meta plus any title and
 * identifier metas, and a body with a single seq. Each Add appends a par pairing a text reference
 * with its audio clip and updates the seq's dur to the running total of clip lengths. Element ids
 * come from the ElementIdGenerator passed in, so files sharing one generator never repeat an id.
 * Document is the live tree, so it reflects every Add made before it is saved.
 */
using System.Globalization;
using System.Xml.Linq;

namespace Cydevex.JukeDoX.EBookOut.DAISY
{
    /// <summary>
    /// One SMIL 1.0 file per chapter: a sequence of par elements, each pairing a text span with
    /// its audio clip.
    /// </summary>
    internal class DaisySmil
    {
        private readonly ElementIdGenerator idgen;
        private readonly XElement head;
        private readonly XElement seq;
        /// <summary>
        /// Running total of all clip lengths added so far, in seconds.
        /// </summary>
        private double seconds;

        public DaisySmil(string fileName, ElementIdGenerator idgen)
        {
            this.FileName = fileName;
            this.idgen = idgen;

            this.head = new XElement("head", CreateMeta("dc:format", "Daisy 2.02"));
            this.seq = new XElement("seq");
            // Starts at zero so a chapter with no clips still has a duration.
            seq.SetAttributeValue("dur", "0.000s");

            var declare = new XDeclaration("1.0", "UTF-8", null);
            var doctype = new XDocumentType("smil", "-//W3C//DTD SMIL 1.0//EN", "http://www.w3.org/TR/REC-smil/SMIL10.dtd", null);
            this.Document = new XDocument(declare, doctype, new XElement("smil", head, new XElement("body", seq)));
        }

        public string FileName { get; }
        public XDocument Document { get; }

        public void SetTitle(string title)
        {
            head.Add(CreateMeta("dc:title", title));
        }

        public void SetIdentifier(string identifier)
        {
            head.Add(CreateMeta("dc:identifier", identifier));
        }

        /// <summary>
        /// Returns the id of the text element, which the NCC entries link to.
        /// </summary>
        public string Add(string textSrc, AudioInfo audio)
        {
            var text = new XElement("text");
            text.SetAttributeValue("src", textSrc);
            // The text element's id is taken before the clip's, so each Add uses two ids, and only
            // the text id is returned.
            var id = idgen.GetElementId();
            text.SetIdAttribute(id);

            var clip = new XElement("audio");
            clip.SetAttributeValue("src", audio.RelPath);
            clip.SetAttributeValue("clip-begin", audio.NptStart);
            clip.SetAttributeValue("clip-end", audio.NptEnd);
            clip.SetIdAttribute(idgen.GetElementId());

            var par = new XElement("par", text, clip);
            // endsync last makes each par end when the later of its two children ends.
            par.SetAttributeValue("endsync", "last");
            seq.Add(par);

            // The sequence lasts as long as all its clips together.
            seconds += (audio.End - audio.Start).TotalSeconds;
            // The invariant culture keeps a period as the decimal mark. Example: clips of 1.5 s
            // and 2.25 s give 3.750s.
            seq.SetAttributeValue("dur", seconds.ToString("0.000", CultureInfo.InvariantCulture) + "s");
            return id;
        }

        private static XElement CreateMeta(string name, string value)
        {
            var meta = new XElement("meta");
            meta.SetAttributeValue("name", name);
            meta.SetAttributeValue("content", value);
            return meta;
        }
    }
}
