namespace Cydevex.JukeDoX.Documents
{
	/// <summary>
	/// A block of table cells. Rows and columns are 0-based and inclusive; a negative value leaves
	/// that side unbounded, so a new range covers the whole table.
	/// </summary>
	public class GridRange
	{
		public int RowFrom { get; set; } = -1;

		public int RowTo { get; set; } = -1;

		public int ColumnFrom { get; set; } = -1;

		public int ColumnTo { get; set; } = -1;
	}
}
