/*
 * Code-behind for an about window whose hyperlinks try to open their NavigateUri, ignoring any
 * failure.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Diagnostics;

namespace Cydevex.JukeDoX.Views {
  /// <summary>
  /// AboutDialog.xaml の相互作用ロジック
  /// </summary>
  public partial class AboutDialog : Window {
    public AboutDialog() {
      InitializeComponent();
    }

    private void Hyperlink_Click(object sender, RoutedEventArgs e) {
      var uri = (sender as Hyperlink).NavigateUri;
      try {
        // Any exception from starting the process is swallowed, so a link that cannot be opened
        // leaves the dialog unchanged.
        Process.Start(uri.AbsoluteUri);
      }
      catch (Exception) {
        return;
      }
    }
  }
}
