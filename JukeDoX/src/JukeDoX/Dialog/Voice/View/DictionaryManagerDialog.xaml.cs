/*
 * Code-behind for the user dictionary window; its view model is read from DataContext after
 * InitializeComponent. The view model asks to close through CloseRequested and says whether the
 * outcome is OK. An OK close saves pending edits. Any other close with unsaved edits asks first,
 * then either calls Restore or cancels the close.
 */
using Cydevex.JukeDoX.Controls.Voice.ViewModels;
using System;
using System.Windows;

namespace Cydevex.JukeDoX.Dialog.Voice.View
{
    /// <summary>
    /// DictionaryManagerDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class DictionaryManagerDialog : Window
    {
        public DictionaryManagerDialog()
        {
            InitializeComponent();
            // Requires DataContext to be a DictionaryManagerViewModel after InitializeComponent;
            // otherwise ViewModel is null and the next line throws.
            this.ViewModel = this.DataContext as DictionaryManagerViewModel;
            this.ViewModel.CloseRequested += ViewModel_CloseRequested;
            this.ViewModel.ResetSearchText();
        }

        public DictionaryManagerViewModel ViewModel { get; private set; }

        /// <summary>
        /// Stays false until the view model requests a close with true, so every other way of
        /// closing goes through the discard prompt.
        /// </summary>
        private bool IsOK { get; set; }

        private void ViewModel_CloseRequested(object sender, bool e)
        {
            this.IsOK = e;
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // On the OK path, the view model saves only when there are unsaved edits, and the
            // close is never cancelled.
            if (this.IsOK)
            {
                if (this.ViewModel.IsNeedSave())
                {
                    this.ViewModel.Save();
                }
                return;
            }

            if (this.ViewModel.IsNeedSave())
            {
                var message = "ユーザー辞書は編集されています。" + Environment.NewLine
                + "変更を破棄して終了してよろしいですか？";
                var caption = "ユーザー辞書保存確認";
                var result = MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question);
                // Yes calls Restore and lets the window close; No cancels the close so editing can
                // continue.
                if (result == MessageBoxResult.Yes)
                {
                    this.ViewModel.Restore();
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Unsubscribing drops the view model's reference to this closed window through the
            // event handler.
            this.ViewModel.CloseRequested -= this.ViewModel_CloseRequested;
        }
    }
}
