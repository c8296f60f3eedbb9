/*
 * Code-behind for a WPF settings user control; its constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Controls.Setting.Views
{
    /// <summary>
    /// SAPISetting.xaml の相互作用ロジック
    /// </summary>
    public partial class SAPISetting : UserControl
    {
        public SAPISetting()
        {
            InitializeComponent();
        }
    }
}
