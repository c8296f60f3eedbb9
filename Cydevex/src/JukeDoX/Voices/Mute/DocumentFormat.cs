/*
 * Names the elements of the mute-dictionary XML, all without a namespace: a mute root, its entries
 * children and their entry items.
 */
using System.Xml.Linq;

namespace Cydevex.JukeDoX.Voices.Mute
{
    static class DocumentFormat
    {
        public static XNamespace NameSpace { get; } = XNamespace.None;
        public static XName Root { get; } = NameSpace.GetName("mute");
        public static XName Entries { get; } = NameSpace.GetName("entries");
        public static XName Entry { get; } = NameSpace.GetName("entry");
    }
}
