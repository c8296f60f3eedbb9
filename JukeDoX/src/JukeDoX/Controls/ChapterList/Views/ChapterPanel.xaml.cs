using Cydevex.JukeDoX.Controls.ChapterList.ViewModels;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Controls.ChapterList.Views
{
    /// <summary>
    /// ChapterPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class ChapterPanel : UserControl
    {
        /// <summary>
        /// The tree's selection goes to SelectChapter from here: the behaviour subscribed first, so
        /// it has copied the selected chapter when this handler passes it on.
        /// </summary>
        public ChapterPanel()
        {
            InitializeComponent();
            this.chapterTree.SelectedItemChanged += (s, e) => (this.DataContext as ChapterPanelViewModel)?.SelectChapter.Execute(this.treeBehavior.Chapter);
        }
    }
}
