/*
 * Window for choosing cells to record. When the view model raises RequestClose, it stores the flag
 * passed with it and closes. GetResult returns the view model's RecordingCell only when that flag
 * was true, so a title-bar close, which never sets it, yields null.
 */
using Cydevex.JukeDoX.Dialog.Recording.ViewModels;
using Cydevex.JukeDoX.Recording;
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Dialog.Recording.Views
{
    /// <summary>
    /// SelectCellDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectCellDialog : Window
    {
        public SelectCellDialog()
        {
            InitializeComponent();
        }

        public SelectCellDialogViewModel ViewModel
        {
            get { return this.DataContext as SelectCellDialogViewModel; }
            set
            {
                this.DataContext = value;
                ViewModel.RequestClose += ViewModel_RequestClose;
            }
        }

        public bool IsOK { get; set; }

        private void ViewModel_RequestClose(object sender, bool e)
        {
            // True only for the view model's OK command; Cancel passes false.
            IsOK = e;
            this.Close();
        }

        public RecordingCell GetResult()
        {
            if (IsOK)
            {
                return ViewModel.GetResult();
            }
            else
            {
                return null;
            }
        }
    }
}
