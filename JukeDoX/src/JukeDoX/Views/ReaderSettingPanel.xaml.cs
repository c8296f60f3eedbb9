/*
 * User control whose code-behind only loads the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Views
{
    /// <summary>
    /// ReaderSettingPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class ReaderSettingPanel : UserControl
    {
        public ReaderSettingPanel()
        {
            InitializeComponent();
        }
    }
}
