namespace Cydevex.JukeDoX.Documents
{
	/// <summary>
	/// The colours the viewer offers.
	/// </summary>
	public enum JDXColor
	{
		Black,
		White,
		Yellow,
		Blue,
		Red,
		Green,
		Aqua,
		Pink,
		Gray,
	}

	/// <summary>
	/// A colour with its display name, for choice lists.
	/// </summary>
	public class NamedJDXColor
	{
		public NamedJDXColor(JDXColor code)
		{
			this.Code = code;
			this.Name = code.GetDisplayName();
		}

		public string Name { get; }

		public JDXColor Code { get; }
	}
}
