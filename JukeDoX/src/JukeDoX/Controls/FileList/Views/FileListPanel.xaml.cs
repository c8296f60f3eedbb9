/*
 * Code-behind for a user control that only builds its XAML-defined content.
 */
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Controls.FileList.Views {
  /// <summary>
  /// FileListPanel.xaml の相互作用ロジック
  /// </summary>
  public partial class FileListPanel: UserControl {
    public FileListPanel() {
      InitializeComponent();
    }
  }
}
