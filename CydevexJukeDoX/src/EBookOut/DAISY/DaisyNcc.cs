/*
 * Builds the ncc.html navigation document of a DAISY 2.02 book as an XHTML 1.0 Transitional tree.
 * The constructor creates the document with an empty head and body. SetMetaData adds the title and
 * the fixed book metadata, and the Add methods append headings, page spans and group divs to the
 * body, each linking to a SMIL fragment and carrying an id from the shared ElementIdGenerator.
 * FillMetaData derives depth, page and TOC counts from whatever the body holds when it is called,
 * so it goes after the last Add call.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace Cydevex.JukeDoX.EBookOut.DAISY
{
    internal class DaisyNcc
    {
        /// <summary>
        /// Every element is created in the XHTML namespace, so the serialized tree carries one
        /// default xmlns on html; attributes stay in no namespace.
        /// </summary>
        static XNamespace ns = XNamespace.Get("http://www.w3.org/1999/xhtml");
        private readonly ElementIdGenerator idgen;
        internal static XDocument CreateXHhtmlTemplate()
        {
            var declare = new XDeclaration("1.0", "UTF-8", null);
            var doctype = new XDocumentType("html", "-//W3C//DTD XHTML 1.0 Transitional//EN", "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd", null);
            var html = new XElement(ns.GetName("html"));
            return new XDocument(declare, doctype, html);
        }

        /// <summary>
        /// This content-type meta is the first child of head, ahead of anything SetMetaData or
        /// FillMetaData append.
        /// </summary>
        internal static XElement CreateHead()
        {
            var meta = new XElement(ns.GetName("meta"));
            meta.SetAttributeValue(XNamespace.None.GetName("http-equiv"), "Content-Type");
            meta.SetAttributeValue(XNamespace.None.GetName("content"), "text/html; charset=UTF-8");

            return new XElement(ns.GetName("head"), meta);
        }

        public XDocument Document { get; 
        }
        public XElement Head { get; }
        public XElement Body { get; }



        /// <summary>
        /// Head and body are attached in that order at once, so every later call appends straight
        /// into the live Document.
        /// </summary>
        public DaisyNcc(ElementIdGenerator idgen)
        {
            this.idgen = idgen;
            this.Document = CreateXHhtmlTemplate();
            this.Head = CreateHead();
            this.Body = new XElement(ns.GetName("body"));



            Document.Root.Add(Head);
            Document.Root.Add(Body);


        }

        /// <summary>
        /// Appends entries in the order written, and each call appends another full set; the
        /// dc:format and ncc:charset values are constants.
        /// </summary>
        public void SetMetaData(DaisyInfo info)
        {
            Head.Add(new XElement(ns.GetName("title"), info.Title));

            Head.Add(CreateMeta("dc:creator", info.Creator));
            Head.Add(CreateMeta("dc:date", info.Date));
            Head.Add(CreateMeta("dc:description", info.Description));
            Head.Add(CreateMeta("dc:format", "Daisy 2.02"));
            Head.Add(CreateMeta("dc:identifier", info.Identifier));
            Head.Add(CreateMeta("dc:language", info.Language));
            Head.Add(CreateMeta("dc:publisher", info.Publisher));
            Head.Add(CreateMeta("dc:subject", info.Subject));
            Head.Add(CreateMeta("dc:title", info.Title));
            Head.Add(CreateMeta("ncc:charset", "UTF-8"));
            Head.Add(CreateMeta("ncc:generator", info.Generator));
            Head.Add(CreateMeta("ncc:narrator", info.Narrator));
            Head.Add(CreateMeta("ncc:producedDate", info.Date));
        }

        /// <summary>
        /// Counts come from the body as it stands, so an early call undercounts; prodNotes,
        /// footnotes, sidebars and setInfo are constants.
        /// </summary>
        public void FillMetaData(string totalTime)
        {

            Head.Add(CreateMeta("ncc:depth", GetDepth()));
            Head.Add(CreateMeta("ncc:maxPageNormal", GetNormalPageCount()));
            Head.Add(CreateMeta("ncc:pageFront", GetFrontPageCount()));
            Head.Add(CreateMeta("ncc:pageNormal", GetNormalPageCount()));
            Head.Add(CreateMeta("ncc:pageSpecial", GetSpecialPageCount()));
            Head.Add(CreateMeta("ncc:prodNotes",  "0"));
            Head.Add(CreateMeta("ncc:footnotes",  "0"));
            Head.Add(CreateMeta("ncc:sidebars", "0"));
            Head.Add(CreateMeta("ncc:setInfo", "1 of 1"));
            
            Head.Add(CreateMeta("ncc:tocItems", GetTocCount()));
            Head.Add(CreateMeta("ncc:totalTime", totalTime));
        }

        /// <summary>
        /// SetAttributeValue with a null value sets no attribute, so a DaisyInfo field left null
        /// yields a meta with a name but no content.
        /// </summary>
        internal static XElement CreateMeta(string name, string value)
        {
            var meta = new XElement(ns.GetName("meta"));
            meta.SetAttributeValue("name", name);
            meta.SetAttributeValue("content", value);

            return meta;
        }

        /// <summary>
        /// Tests h6 down to h2 and returns the first level found; a body with only h1, or no
        /// headings, gives 1. Example: h1 and h3 present gives "3".
        /// </summary>
        private string GetDepth()
        {
            for (int i = 6; i > 1; i--)
            {
                var name = String.Format("h{0}", i);
                if (Body.Descendants().Any(e => e.Name.LocalName == name))
                    return i.ToString();
            }
            return "1";
        }

        /// <summary>
        /// Counts spans anywhere in the body whose class is page-front; the next two methods do the
        /// same for page-normal and page-special.
        /// </summary>
        private string GetFrontPageCount()
        {
            return Body.Descendants().Where(e => e.Name.LocalName == "span").Count(e => e.HasAttributeValue("class", "page-front")).ToString();
        }
        private string GetNormalPageCount()
        {
            return Body.Descendants().Where(e => e.Name.LocalName == "span").Count(e => e.HasAttributeValue("class", "page-normal")).ToString();
        }
        private string GetSpecialPageCount()
        {
            return Body.Descendants().Where(e => e.Name.LocalName == "span").Count(e => e.HasAttributeValue("class", "page-special")).ToString();
        }
        /// <summary>
        /// Counts every direct child of body, page spans and group divs included. Example: one h1,
        /// two page spans and one group div give "4".
        /// </summary>
        private string GetTocCount()
        {
            return Body.Elements().Count().ToString();
        }


        public void AddTitleChapter(string text, string smilref)
        {
            var a = new XElement(ns.GetName("a"), text);
            a.SetHrefAttribute(smilref);
            var h1 = new XElement(ns.GetName("h1"), a);

            h1.SetIdAttribute(idgen.GetElementId());
            h1.SetClassAttribute("title");
            Body.Add(h1);
        }

        public void AddChapter(int levelFrom0, string text, string smilref)
        {
            // Clamps to h1 through h6: levelFrom0 0 gives h1, 3 gives h4, 9 gives h6, -2 gives h1.
            int level = levelFrom0 + 1;
            if (level < 1)
                level = 1;
            if (level > 6)
                level = 6;

            var h = String.Format("h{0}", level);
            var a = new XElement(ns.GetName("a"), text);
            a.SetHrefAttribute(smilref);
            var heading = new XElement(ns.GetName(h), a);

            heading.SetIdAttribute(idgen.GetElementId());

            Body.Add(heading);
        }

        /// <summary>
        /// The page count methods match these exact class strings.
        /// </summary>
        public void AddNormalPage(string pageNumber, string smilref)
        {
            XElement a = new XElement(ns.GetName("a"), pageNumber);
            a.SetHrefAttribute(smilref);
            var span = new XElement(ns.GetName("span"), a);
            span.SetClassAttribute("page-normal");
            span.SetIdAttribute(idgen.GetElementId());
            this.Body.Add(span);
          
        }

        public void AddFrontPage(string text, string smilref)
        {
            XElement a = new XElement(ns.GetName("a"), text);
            a.SetHrefAttribute(smilref);
            var span = new XElement(ns.GetName("span"), a);
            span.SetClassAttribute("page-front");
            span.SetIdAttribute(idgen.GetElementId());
            this.Body.Add(span);
    
        }

        public void AddSpecialPage(string text, string smilref)
        {
            XElement a = new XElement(ns.GetName("a"), text);
            a.SetHrefAttribute(smilref);
            var span = new XElement(ns.GetName("span"), a);
            span.SetClassAttribute("page-special");
            span.SetIdAttribute(idgen.GetElementId());
            this.Body.Add(span);
       
        }

        /// <summary>
        /// A group div counts toward tocItems but not toward depth or the page counts.
        /// </summary>
        public void AddGroup(string text, string smilref)
        {
            XElement a = new XElement(ns.GetName("a"), text);
            a.SetHrefAttribute(smilref);
            var div = new XElement(ns.GetName("div"), a);
            div.SetClassAttribute("group");
            div.SetIdAttribute(idgen.GetElementId());
            this.Body.Add(div);
          
        }

    }
}
