/*
 * Code-behind for the tag input window user control; the constructor only loads its XAML-defined
 * layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Controls.Tag.Views
{
    /// <summary>
    /// タグ入力ウィンドウ
    /// </summary>
    public partial class TagInputPanel : UserControl
    {
        /// <summary>
        /// タグ入力ウィンドウのコンストラクタ
        /// </summary>
        public TagInputPanel()
        {
            InitializeComponent();
        }
    }
}
