/*
 * Code-behind for a WPF settings user control; its constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Controls.Setting.Views
{
    /// <summary>
    /// RecordingSetting.xaml の相互作用ロジック
    /// </summary>
    public partial class RecordingSetting : UserControl
    {
        public RecordingSetting()
        {
            InitializeComponent();
        }
    }
}
