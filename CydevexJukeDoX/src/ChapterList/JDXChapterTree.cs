using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Cydevex.JukeDoX.ChapterList
{
    public class JDXChapterTree
    {
        public string Name { get; set; }

        /// <summary>
        /// The top-level chapters.
        /// </summary>
        public ObservableCollection<JDXChapter> Children { get; } = new ObservableCollection<JDXChapter>();

        /// <summary>
        /// Every chapter once, parents before their children, in tree order.
        /// </summary>
        public IEnumerable<JDXChapter> GetAllChapters()
        {
            return Children.SelectMany(c => c.Descendends());
        }
    }
}
