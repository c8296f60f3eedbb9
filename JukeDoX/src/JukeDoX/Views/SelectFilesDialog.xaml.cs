/*
 * Dialog for choosing recording files. The boolean its view model sends with RequestClose is
 * stored in IsOK before closing, and GetResult reads the files only when that value is true.
 */
using System.Windows;
using System.Windows.Controls;
using Cydevex.JukeDoX.Dialog.Recording.ViewModels;
using Cydevex.JukeDoX.Recording;

namespace Cydevex.JukeDoX.Views
{
    /// <summary>
    /// SelectFilesDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectFilesDialog : Window
    {
        public SelectFilesDialogViewModel ViewModel
        {
            get { return DataContext as SelectFilesDialogViewModel; }
            set
            {
                DataContext = value;
                ViewModel.RequestClose += ViewModel_RequestClose;
            }
        }

        public bool IsOK { get; set; }

        private void ViewModel_RequestClose(object sender, bool e)
        {
            IsOK = e;
            Close();
        }

        public RecordingFile[] GetResult()
        {
            // Null here means cancelled; a confirmed dialog returns whatever array the view model
            // builds.
            if (IsOK == false) return null;
            return ViewModel.GetResult();
        }

        public SelectFilesDialog()
        {
            InitializeComponent();
        }
    }
}
