namespace Cydevex.JukeDoX.Documents
{
	using System.Collections.Generic;

	/// <summary>
	/// A table as a reader finds it: rows of cell texts, from A1. Rows may differ in length.
	/// </summary>
	public class JDXTableData : List<List<string>>
	{
	}
}
