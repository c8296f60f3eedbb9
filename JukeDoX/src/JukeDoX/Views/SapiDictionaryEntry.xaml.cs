/*
 * Window that loads its XAML content and exposes its DataContext as a
 * SapiDictionaryEntryViewModel, or null when the context is of another type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.JukeDoX.Views
{
    /// <summary>
    /// SapiDictionaryEntry.xaml の相互作用ロジック
    /// </summary>
    public partial class SapiDictionaryEntry : Window
    {
        internal ViewModels.SapiDictionaryEntryViewModel VM { get { return DataContext as ViewModels.SapiDictionaryEntryViewModel; } }

        public SapiDictionaryEntry()
        {
            InitializeComponent();
        }
    }
}
