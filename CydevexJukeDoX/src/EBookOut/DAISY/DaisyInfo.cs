/*
 * Holds the book-level metadata that DaisyNcc copies into meta elements in the ncc.html head; Date
 * fills both dc:date and ncc:producedDate.
 */
namespace Cydevex.JukeDoX.EBookOut.DAISY
{
    public class DaisyInfo
    {

        public string Title { get; set; }
        public string Description { get; set; }
        public string Creator { get; set; }
        public string Publisher { get; set; }
        public string Identifier { get; set; }
        public string Subject { get; set; }
        public string Narrator { get; set; }
        public string Generator { get; set; }
        public string Date { get; set; }

        public string Language { get; set; }
    }
}
