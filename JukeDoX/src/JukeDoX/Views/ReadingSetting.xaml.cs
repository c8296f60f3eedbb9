/*
 * User control whose code-behind does nothing beyond loading the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Views
{
    /// <summary>
    /// ReadingSetting.xaml の相互作用ロジック
    /// </summary>
    public partial class ReadingSetting : UserControl
    {
        public ReadingSetting()
        {
            InitializeComponent();
        }
    }
}
