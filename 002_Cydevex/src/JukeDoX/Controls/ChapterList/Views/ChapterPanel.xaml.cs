using System.Windows.Controls;

namespace Cydevex.JukeDoX.Controls.ChapterList.Views
{
    /// <summary>
    /// ChapterPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class ChapterPanel : UserControl
    {
        /// <summary>
        /// The view is built entirely from its XAML tree.
        /// </summary>
        public ChapterPanel()
        {
            InitializeComponent();
        }
    }
}
