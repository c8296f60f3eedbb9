/*
 * A list of Contents, given its own type name.
 */
namespace Cydevex.JukeDoX.Documents.Chapter
{
	using System.Collections.Generic;

	public class Paragraphs : List<Contents>
	{
	}
}
