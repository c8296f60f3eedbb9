/*
 * Hosts RecordingProgressDialogViewModel. The window starts recording once loaded and refuses to
 * close until the view model's CanClose is true. It closes itself when the view model raises
 * RequestClose and keeps the newest log line selected and in view.
 */
using Cydevex.JukeDoX.Dialog.Recording.ViewModels;
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Cydevex.JukeDoX.Dialog.Recording.Views
{
    /// <summary>
    /// RecordingProgressDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class RecordingProgressDialog : Window
    {
        public RecordingProgressDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Window_Loaded calls ViewModel.Start, so this must be set before the window is shown; the
        /// setter also hooks the close and log events.
        /// </summary>
        public RecordingProgressDialogViewModel ViewModel
        {
            get { return this.DataContext as RecordingProgressDialogViewModel; }
            set
            {
                this.DataContext = value;
                ViewModel.RequestClose += ViewModel_RequestClose;
                ViewModel.Log.CollectionChanged += Log_CollectionChanged;
            }
        }

        private void ViewModel_RequestClose(object sender, bool e)
        {
            // Deferred through the dispatcher; Window_Closing still checks CanClose, which is
            // already true whenever the view model raises RequestClose.
            Dispatcher.InvokeAsync(new Action(() => this.Close()));
        }

        private void Log_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Deferred so the list has added the new line before the last index is selected.
            Dispatcher.InvokeAsync(new Action(() =>
            {
                this.RecordingLog.SelectedIndex = this.RecordingLog.Items.Count - 1;
                this.RecordingLog.ScrollIntoView(this.RecordingLog.SelectedItem);
            }));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.Start();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Blocks the title-bar close and any other close while recording runs.
            if (!ViewModel.CanClose.Value) e.Cancel = true;
        }
    }
}
