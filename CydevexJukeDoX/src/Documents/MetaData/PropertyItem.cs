namespace Cydevex.JukeDoX.Documents.MetaData
{
	/// <summary>
	/// One metadata entry of a document.
	/// </summary>
	public class PropertyItem
	{
		public PropertyItem(PropertyType type, string value)
		{
			this.Type = type;
			this.Value = value;
		}

		public PropertyType Type { get; }

		public string Value { get; }
	}
}
