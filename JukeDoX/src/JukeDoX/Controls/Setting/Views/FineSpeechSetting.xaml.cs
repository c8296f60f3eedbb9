/*
 * Code-behind for a WPF settings user control; its constructor only loads the control's XAML
 * content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Controls.Setting.Views
{
    /// <summary>
    /// FineSpeechSetting.xaml の相互作用ロジック
    /// </summary>
    public partial class FineSpeechSetting : UserControl
    {
        public FineSpeechSetting()
        {
            InitializeComponent();
        }
    }
}
