/*
 * Code-behind for the player window user control; its constructor only loads the XAML-defined
 * layout through InitializeComponent, with no further logic.
 */
using Cydevex.JukeDoX.Controls.Player.ViewModels;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Controls.Player.Views
{
    /// <summary>
    /// プレーヤーウィンドウ
    /// </summary>
    public partial class PlayerPanel : UserControl
    {
        /// <summary>
        /// プレーヤーウィンドウのコンストラクタ
        /// </summary>
        public PlayerPanel()
        {
            InitializeComponent();
        }
    }
}
