/*
 * Copies the title, subject, keywords, description and creator from the package's core properties,
 * and the Manager value from the extended-properties part, into a DocumentProperty. Each value
 * that is null, empty or only white space is skipped, so only real values become PropertyItems.
 */
namespace Cydevex.JukeDoX.Documents.Reader
{
	using Cydevex.JukeDoX.Documents.MetaData;
	using DocumentFormat.OpenXml.Packaging;

	/// <summary>
	/// Fills a DocumentProperty from what a reader found.
	/// </summary>
	internal static class PropertyReader
	{
		public static void FromOpenXml(OpenXmlPackage package, ExtendedFilePropertiesPart extended, DocumentProperty properties)
		{
			var p = package.PackageProperties;
			Add(properties, PropertyType.Title, p.Title);
			Add(properties, PropertyType.Subject, p.Subject);
			Add(properties, PropertyType.Keywords, p.Keywords);
			Add(properties, PropertyType.Comment, p.Description);
			Add(properties, PropertyType.作者, p.Creator);
			// The extended part, its Properties or its Manager may be missing; the
			// null-conditional chain then yields null, which Add drops like any blank value.
			Add(properties, PropertyType.管理者, extended?.Properties?.Manager?.Text);
		}

		/// <summary>
		/// Empty values are left out.
		/// </summary>
		public static void Add(DocumentProperty properties, PropertyType type, string value)
		{
			if (!string.IsNullOrWhiteSpace(value))
			{
				properties.Add(new PropertyItem(type, value));
			}
		}
	}
}
