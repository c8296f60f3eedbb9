namespace Cydevex.JukeDoX.Documents
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;

	/// <summary>
	/// A table chapter's cells, Cells[row][column] from A1, and the block of cells shown.
	/// </summary>
	public class JDXTable : INotifyPropertyChanged
	{
		public JDXTable(JDXTableData data)
		{
			this.Cells = data
				.Select((row, r) => (IList<JDXTableCell>)row.Select((t, c) => new JDXTableCell(r, c, t)).ToList())
				.ToList();
		}

		public IList<IList<JDXTableCell>> Cells { get; }

		private GridRange selectedRange;
		/// <summary>
		/// Null until a block is chosen; null shows every cell.
		/// </summary>
		public GridRange SelectedRange
		{
			get { return this.selectedRange; }
			set
			{
				this.selectedRange = value;
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.SelectedRange)));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public void SelectAllCell()
		{
			this.SelectedRange = new GridRange();
		}

		public IEnumerable<JDXTableCell> GetAll()
		{
			return this.GetAllHorizontal();
		}

		public IEnumerable<JDXTableCell> GetAllHorizontal()
		{
			return this.Cells.SelectMany(r => r);
		}

		/// <summary>
		/// Column by column; short rows are skipped in the columns they lack.
		/// </summary>
		public IEnumerable<JDXTableCell> GetAllVertical()
		{
			return Enumerable.Range(0, this.GetColumnCount())
				.SelectMany(c => this.Cells.Where(r => r.Count > c).Select(r => r[c]));
		}

		public IEnumerable<JDXTableCell> GetRange(GridRange range)
		{
			return this.GetByRangeHorizontal(range);
		}

		public IEnumerable<JDXTableCell> GetByRangeHorizontal(GridRange range)
		{
			return this.GetAllHorizontal().Where(c => c.IsIn(range));
		}

		public IEnumerable<JDXTableCell> GetByRangeVertical(GridRange range)
		{
			return this.GetAllVertical().Where(c => c.IsIn(range));
		}

		public int GetRowCount()
		{
			return this.Cells.Count;
		}

		public int GetColumnCount()
		{
			return this.Cells.Select(r => r.Count).DefaultIfEmpty(0).Max();
		}
	}
}
