/*
 * Window code-behind that exposes its DataContext as the entry-editing view model (VM) and passes
 * the window's Closing event on to that view model's OnClosing.
 */
namespace Cydevex.Voices.FineSpeech.WPF.View
{
    using System.ComponentModel;
    using System.Windows;
    using Cydevex.Voices.FineSpeech.WPF.ViewModel;

    public partial class FineSpeechModifyEntryView : Window
    {
        public FineSpeechModifyEntryView()
        {
            InitializeComponent();
        }

        public FineSpeechModifyEntryViewModel VM => DataContext as FineSpeechModifyEntryViewModel;

        private void window_Closing(object sender, CancelEventArgs e)
        {
            this.VM.OnClosing();
        }
    }
}
