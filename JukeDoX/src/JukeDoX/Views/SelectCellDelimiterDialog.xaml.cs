/*
 * Dialog that binds a SelectCellDelimiterDialogViewModel and stores the boolean sent with its
 * RequestClose event in IsOK before closing. The caller can then fetch the chosen cell and
 * delimiter.
 */
using System.Windows;
using System.Windows.Controls;
using Cydevex.JukeDoX.Recording;
using Cydevex.JukeDoX.ViewModels;

namespace Cydevex.JukeDoX.Views
{
    /// <summary>
    /// SelectCellDelimiterDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectCellDelimiterDialog : Window
    {
        public SelectCellDelimiterDialogViewModel ViewModel
        {
            get { return DataContext as SelectCellDelimiterDialogViewModel; }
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

        public RecordingCellAndDelimiter GetResult()
        {
            // A dialog not confirmed with true yields null, so callers must check for null before
            // using the result.
            if (IsOK == false) return null;
            return ViewModel.GetResult();
        }
        
        public SelectCellDelimiterDialog()
        {
            InitializeComponent();
        }
    }
}
