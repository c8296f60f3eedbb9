using System;
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Views
{
    /// <summary>
    /// MuteDictionaryEntry.xaml の相互作用ロジック
    /// </summary>
    public partial class MuteDictionaryEntry : Window
    {
        internal ViewModels.MuteDictionaryEntryViewModel VM
        {
            get { return DataContext as ViewModels.MuteDictionaryEntryViewModel; }
        }

        public MuteDictionaryEntry()
        {
            InitializeComponent();
            // Subscribes in the constructor, so the XAML must already supply a
            // MuteDictionaryEntryViewModel as DataContext or this line throws.
            VM.CloseRequested += VM_CloseRequested;
        }


        /// <summary>
        /// Lets the view model close the window without holding a reference to it.
        /// </summary>
        private void VM_CloseRequested(object sender, EventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The view model is the locator's single instance, so a closed window must stop listening.
            VM.CloseRequested -= VM_CloseRequested;
        }
    }
}
