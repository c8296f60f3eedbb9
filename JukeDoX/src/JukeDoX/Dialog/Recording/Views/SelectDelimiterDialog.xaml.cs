/*
 * Window for the speaker-data recording settings. It records the flag from the view model's
 * RequestClose and then closes. GetResult returns the view model's RecordingDelimiter only when
 * that flag was true, so cancelling or closing the window yields null.
 */
using Cydevex.JukeDoX.Dialog.Recording.ViewModels;
using Cydevex.JukeDoX.Recording;
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Dialog.Recording.Views
{
    /// <summary>
    /// SelectDelimiterDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectDelimiterDialog : Window
    {
        public SelectDelimiterDialog()
        {
            InitializeComponent();
        }

        public SelectDelimiterDialogViewModel ViewModel
        {
            get { return this.DataContext as SelectDelimiterDialogViewModel; }
            set
            {
                this.DataContext = value;
                ViewModel.RequestClose += ViewModel_RequestClose;
            }
        }

        public bool IsOK { get; set; }

        private void ViewModel_RequestClose(object sender, bool e)
        {
            // The stored flag is what GetResult checks after ShowDialog returns.
            IsOK = e;
            this.Close();
        }

        public RecordingDelimiter GetResult()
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
