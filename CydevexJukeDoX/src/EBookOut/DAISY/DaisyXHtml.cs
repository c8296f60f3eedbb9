/*
 * Builds one XHTML content document per chapter, using the head and template from DaisyNcc. Divs
 * and tables go straight into the body; headings, paragraphs, spans, images, rows and cells go
 * into an element named by an id. Each element gets an id from the shared generator and is
 * recorded in a dictionary, so later calls can find it as a container. A container id must come
 * from an earlier Add on the same instance; an unknown id throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Cydevex.JukeDoX.EBookOut.DAISY
{
    /// <summary>
    /// One XHTML content document per chapter. Every Add method returns the id of the new
    /// element, which later calls name as the container and the SMIL text elements link to.
    /// </summary>
    internal class DaisyXHtml
    {
        static XNamespace ns = XNamespace.Get("http://www.w3.org/1999/xhtml");
        private readonly ElementIdGenerator idgen;
        /// <summary>
        /// Maps each id handed out to its element, so it can serve as a container later.
        /// </summary>
        private readonly Dictionary<string, XElement> elements = new Dictionary<string, XElement>();
        private readonly XElement head;
        private readonly XElement body;

        public DaisyXHtml(string fileName, ElementIdGenerator idgen)
        {
            this.FileName = fileName;
            this.idgen = idgen;

            this.head = DaisyNcc.CreateHead();
            this.body = new XElement(ns.GetName("body"));
            this.Document = DaisyNcc.CreateXHhtmlTemplate();
            this.Document.Root.Add(head, body);
        }

        public string FileName { get; }
        public XDocument Document { get; }

        public void SetTitle(string title)
        {
            head.Add(new XElement(ns.GetName("title"), title));
        }

        public void SetIdentifier(string identifier)
        {
            head.Add(DaisyNcc.CreateMeta("dc:identifier", identifier));
        }

        public string AddDiv()
        {
            return Add("div", body);
        }

        /// <summary>
        /// The level is levelFrom0 + 1, clamped to 1..6, as in DaisyNcc.AddChapter.
        /// </summary>
        public string AddHeadding(int levelFrom0, string container)
        {
            // Example: 0 gives h1, 7 gives h6, and -3 gives h1.
            var level = Math.Min(Math.Max(levelFrom0 + 1, 1), 6);
            return Add("h" + level, elements[container]);
        }

        public string AddParagraph(string container)
        {
            return Add("p", elements[container]);
        }

        public string AddSpan(string text, string container)
        {
            var id = Add("span", elements[container]);
            // Value replaces the span's content with the text, which is escaped when the document
            // is written.
            elements[id].Value = text;
            return id;
        }

        public void AddImage(string src, string container)
        {
            var img = new XElement(ns.GetName("img"));
            img.SetAttributeValue("src", src);
            // AddImage returns no id and does not record the image, so an image can never be a
            // container.
            img.SetAttributeValue("alt", "");
            elements[container].Add(img);
        }

        public string AddTable()
        {
            return Add("table", body);
        }

        public string AddTableRow(string tableId)
        {
            return Add("tr", elements[tableId]);
        }

        public string AddTableData(string trId)
        {
            return Add("td", elements[trId]);
        }

        private string Add(string name, XElement parent)
        {
            var e = new XElement(ns.GetName(name));
            var id = idgen.GetElementId();
            e.SetIdAttribute(id);
            parent.Add(e);
            // Dictionary.Add throws if the generator ever repeats an id.
            elements.Add(id, e);
            return id;
        }
    }
}
