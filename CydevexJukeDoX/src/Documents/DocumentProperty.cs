namespace Cydevex.JukeDoX.Documents
{
	using Cydevex.JukeDoX.Documents.MetaData;
	using System.Collections.Generic;

	/// <summary>
	/// The metadata a reader found in a document.
	/// </summary>
	public class DocumentProperty : List<PropertyItem>
	{
	}
}
