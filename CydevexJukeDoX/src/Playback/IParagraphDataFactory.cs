/*
 * Produces an IParagraphData cursor for a given WPF document Paragraph.
 */
using System.Windows.Documents;

namespace Cydevex.JukeDoX.Playback
{
    public interface IParagraphDataFactory
    {
        IParagraphData Cteate(Paragraph p);
    }

}
