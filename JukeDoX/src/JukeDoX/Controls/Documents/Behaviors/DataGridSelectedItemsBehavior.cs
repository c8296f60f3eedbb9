/*
 * Turns a DataGrid's cell selection into one index rectangle and exposes it through the
 * SelectedRangeIndex dependency property. OnAttached and OnDetaching add and remove the
 * SelectedCellsChanged handler in pairs. On each change, the handler takes the smallest and
 * largest column and row index over all selected cells and replaces the property value with a new
 * GridRange.
 */
namespace Cydevex.JukeDoX.Controls.Documents.Behaviors
{
    using Cydevex.JukeDoX.Documents;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;

    public class DataGridSelectedItemsBehavior : Behavior<DataGrid>
    {
        public static readonly DependencyProperty SelectedRangeIndexProperty =
            DependencyProperty.Register("SelectedRangeIndex", typeof(GridRange), typeof(DataGridSelectedItemsBehavior), new PropertyMetadata(new GridRange()));

        public GridRange SelectedRangeIndex
        {
            get { return (GridRange)GetValue(SelectedRangeIndexProperty); }
            set { this.SetValue(SelectedRangeIndexProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.SelectedCellsChanged += this.AssociatedObject_SelectedCellsChanged;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.SelectedCellsChanged -= this.AssociatedObject_SelectedCellsChanged;
            base.OnDetaching();
        }

        /// <summary>
        /// The range is the bounding box of the selection, not the exact cells. For example, cells
        /// at (row 2, column 3) and (row 5, column 1) give ColumnFrom 1, ColumnTo 3, RowFrom 2,
        /// RowTo 5.
        /// </summary>
        private void AssociatedObject_SelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
        {
            // An empty selection leaves the previous range in place.
            if (this.AssociatedObject.SelectedCells.Count == 0)
            {
                return;
            }
            // The index in Columns is the model column, whatever order the columns are shown in.
            var columnFrom = this.AssociatedObject.SelectedCells.Min(c => this.AssociatedObject.Columns.IndexOf(c.Column));
            var columnTo = this.AssociatedObject.SelectedCells.Max(c => this.AssociatedObject.Columns.IndexOf(c.Column));
            // Each row item is cast to a list of cells, so items of any other type throw here.
            var rows = this.AssociatedObject.SelectedCells.Select(c => (IList<JDXTableCell>)c.Item);
            var rowFrom = rows.Min(r => this.AssociatedObject.Items.IndexOf(r));
            var rowTo = rows.Max(r => this.AssociatedObject.Items.IndexOf(r));

            SelectedRangeIndex = new GridRange{ ColumnFrom = columnFrom, ColumnTo = columnTo, RowFrom = rowFrom, RowTo = rowTo };
        }

    }
}
