using Cydevex.JukeDoX.Controls.Documents.ViewModels;
using Cydevex.JukeDoX.Documents.Chapter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Cydevex.JukeDoX.Controls.Documents.Views
{
    /// <summary>
    /// TextViewer.xaml の相互作用ロジック
    /// </summary>
    public partial class TextViewer : UserControl
    {
        public TextViewer()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var uc = sender as UserControl;
            if (uc == null)
            {
                return;
            }


            // If the DataContext is not a TextViewerViewModel yet, the handler returns while still
            // attached, so a later Loaded event tries again.
            var vm = uc.DataContext as TextViewerViewModel;
            if (vm == null)
            {
                return;
            }

            // Wired once: a later load (switching tabs) would subscribe again.
            uc.Loaded -= UserControl_Loaded;
            vm.GridVisiblityUpdated += Vm_GridVisiblityUpdated;
            vm.SetRichTextBox( this.textBox );
            // The grid follows the chapter shown at load time, and DataGrid.Columns, which cannot
            // be bound, follows the view model's columns.
            Vm_GridVisiblityUpdated( vm, vm.JDXTable.Value != null );
            vm.Columns.CollectionChanged += ( s, a ) => SetColumns( vm );
            SetColumns( vm );
        }

        private void SetColumns(TextViewerViewModel vm)
        {
            // Clearing and re-adding makes the grid match the collection after any add, remove or
            // reset, reusing the same column objects.
            this.dataGrid.Columns.Clear();
            foreach (var c in vm.Columns)
            {
                this.dataGrid.Columns.Add( c );
            }
        }

        private void dataGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyType == typeof( Contents ))
            {
                var column = e.Column as DataGridTextColumn;
                // For example, a Contents property named Cell1 is shown through the binding path
                // Cell1.Text instead of the object itself.
                column.Binding = new Binding( e.PropertyName + ".Text" );
            }
        }

        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row is headed 1.
            e.Row.Header = ( e.Row.GetIndex() + 1 ).ToString();

        }

        /// <summary>
        /// When shown, rows 0 and 2 split the height 1:1 by star sizing. When hidden, row 2 is
        /// fixed at zero pixels so row 0 takes the space.
        /// </summary>
        private void Vm_GridVisiblityUpdated(object sender, bool e)
        {
            if (e)
            {
                this.gridSplitter.Visibility = Visibility.Visible;
                this.dataGrid.Visibility = Visibility.Visible;
                this.grid.RowDefinitions[0].Height = new GridLength( 1, GridUnitType.Star );
                this.grid.RowDefinitions[2].Height = new GridLength( 1, GridUnitType.Star );
            }
            else
            {
                this.gridSplitter.Visibility = Visibility.Collapsed;
                this.dataGrid.Visibility = Visibility.Collapsed;
                this.grid.RowDefinitions[0].Height = new GridLength( 1, GridUnitType.Star );
                this.grid.RowDefinitions[2].Height = new GridLength( 0, GridUnitType.Pixel );
            }
        }
    }
}
