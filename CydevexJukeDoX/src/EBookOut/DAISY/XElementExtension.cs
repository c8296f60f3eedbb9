/*
 * Extension methods that set or compare unqualified attributes on XElement by local name, with no
 * XML namespace.
 */
using System.Xml.Linq;

namespace Cydevex.JukeDoX.EBookOut.DAISY
{
    /// <summary>
    /// Unqualified attributes of the DAISY documents.
    /// </summary>
    internal static class XElementExtension
    {
        public static void SetHrefAttribute(this XElement e, string href)
        {
            // Setting a null href removes the attribute, as SetAttributeValue does for any null
            // value.
            e.SetAttributeValue("href", href);
        }

        public static void SetIdAttribute(this XElement e, string id)
        {
            e.SetAttributeValue("id", id);
        }

        public static void SetClassAttribute(this XElement e, string className)
        {
            e.SetAttributeValue("class", className);
        }

        public static bool HasAttributeValue(this XElement e, string name, string value)
        {
            // A missing attribute casts to null, so it equals only a null value.
            return (string)e.Attribute(name) == value;
        }
    }
}
