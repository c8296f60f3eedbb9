namespace Cydevex.JukeDoX.Documents
{
	using Cydevex.JukeDoX.Documents.Chapter;
	using System.ComponentModel;

	/// <summary>
	/// One table cell. Cells are compared by reference.
	/// </summary>
	public class JDXTableCell : INotifyPropertyChanged
	{
		private readonly Contents contents = new Contents();

		public JDXTableCell(int row, int column, string text)
		{
			this.RowIndex = row;
			this.ColmnIndex = column;
			this.Text = text;
		}

		public int RowIndex { get; }

		public int ColmnIndex { get; }

		private string text;
		public string Text
		{
			get { return this.text; }
			set
			{
				if (this.text == value)
				{
					return;
				}

				this.text = value;
				this.contents.Clear();
				this.contents.Add(new Content(value));
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Text)));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// A null range holds every cell.
		/// </summary>
		public bool IsIn(GridRange r)
		{
			return r == null
				|| (In(this.RowIndex, r.RowFrom, r.RowTo) && In(this.ColmnIndex, r.ColumnFrom, r.ColumnTo));
		}

		private static bool In(int i, int from, int to)
		{
			return (from < 0 || from <= i) && (to < 0 || i <= to);
		}

		/// <summary>
		/// The cell's text as a paragraph; the same instance on every call.
		/// </summary>
		public Contents GetContents()
		{
			return this.contents;
		}

		public override string ToString()
		{
			return this.Text;
		}
	}
}
