/*
 * Confirmation dialog that closes when its view model raises CloseRequested. It keeps the event's
 * value in Result for the caller to read after ShowDialog returns.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Views
{
    /// <summary>
    /// SaveConfirmDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class SaveConfirmDialog : Window
    {
        internal ViewModels.SaveConfirmDialogViewModel VM
        {
            get { return DataContext as ViewModels.SaveConfirmDialogViewModel; }
            set
            {
                // The view model must be assigned through this setter, because that is where the
                // close request gets subscribed.
                DataContext = value;
                VM.CloseRequested += VM_CloseRequested;
            }
        }

        /// <summary>
        /// この確認ダイアログのチェックを実行する必要があるかどうかの返値
        /// </summary>
        public bool Result { get; private set; }

        private void VM_CloseRequested(object sender, bool e)
        {
            Result = e;
            Close();
        }
        
        public SaveConfirmDialog()
        {
            InitializeComponent();
        }
    }
}
