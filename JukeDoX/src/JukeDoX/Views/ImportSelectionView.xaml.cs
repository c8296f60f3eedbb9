/*
 * Window for choosing import entries that closes itself when its view model raises CloseReqested.
 */
using Cydevex.JukeDoX.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Views {
  /// <summary>
  /// ImportSelectionView.xaml の相互作用ロジック
  /// </summary>
  public partial class ImportSelectionView : Window {
    public ImportSelectionView() {
      InitializeComponent();
      // DataContext must be an ImportSelectionViewModel when InitializeComponent returns,
      // otherwise VM is null here.
      VM.CloseReqested += VM_CloseReqested;
    }

    internal ImportSelectionViewModel VM => DataContext as ImportSelectionViewModel;

    private void VM_CloseReqested(object sender, EventArgs e) {
      this.Close();
    }
  }
}
