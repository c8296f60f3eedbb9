/*
 * Runs a modal dialog from a DaisyOutDialogViewModel: the view model's CloseRequested event sets
 * the dialog result, and closing is refused while the view model reports processing.
 */
using Cydevex.JukeDoX.Controls.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace Cydevex.JukeDoX.Controls.Views
{
    /// <summary>
    /// DaisyOutDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class DaisyOutDialog : Window
    {
        public DaisyOutDialog()
        {
            InitializeComponent();
        }

        internal DaisyOutDialogViewModel ViewModel
        {
            get { return this.DataContext as DaisyOutDialogViewModel; }
            set
            {
                this.DataContext = value;
                // Subscribes on every assignment, so assigning the same view model twice handles
                // each close request twice.
                ViewModel.CloseRequested += ViewModel_CloseRequested;
            }
        }

        void ViewModel_CloseRequested(object sender, bool e)
        {
            // Assigning DialogResult closes the window, and that close still passes through
            // Window_Closing.
            this.DialogResult = e;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (ViewModel.IsProcessing.Value == true)
            {
                e.Cancel = true;
            }
        }
    }
}
