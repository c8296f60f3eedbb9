namespace Cydevex.JukeDoX.Documents.Reader
{
	using DocumentFormat.OpenXml.Packaging;
	using DocumentFormat.OpenXml.Spreadsheet;
	using ExcelNumberFormat;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Text.RegularExpressions;

	/// <summary>
	/// Reads an Excel workbook: one table chapter per worksheet that holds cells, named after the
	/// sheet, with each cell's shown text at its place from A1.
	/// </summary>
	public class XlsxReader : IDocumentReader
	{
		private static readonly Regex referenceRegex = new Regex(@"^(?<col>[A-Z]+)(?<row>\d+)$");

		/// <summary>
		/// The built-in number formats as a Japanese Excel shows them; other ids show as General.
		/// </summary>
		private static readonly Dictionary<uint, string> builtInFormats = new Dictionary<uint, string>
		{
			{ 1, "0" }, { 2, "0.00" }, { 3, "#,##0" }, { 4, "#,##0.00" }, { 9, "0%" }, { 10, "0.00%" },
			{ 11, "0.00E+00" }, { 12, "# ?/?" }, { 13, "# ??/??" }, { 14, "yyyy/m/d" }, { 18, "h:mm AM/PM" },
			{ 19, "h:mm:ss AM/PM" }, { 20, "h:mm" }, { 21, "h:mm:ss" }, { 22, "yyyy/m/d h:mm" },
			{ 31, "yyyy\"年\"m\"月\"d\"日\"" }, { 32, "h\"時\"mm\"分\"" }, { 33, "h\"時\"mm\"分\"ss\"秒\"" },
			{ 45, "mm:ss" }, { 46, "[h]:mm:ss" }, { 48, "##0.0E+0" }, { 49, "@" },
		};

		private readonly bool replaceRuby;
		private readonly IDocumentReadCacheService cache;
		private IList<SharedStringItem> strings;
		// The number format of each cell style, by the style's index.
		private IList<NumberFormat> formats;
		private bool date1904;

		public XlsxReader(bool replaceRuby, IDocumentReadCacheService cache)
		{
			this.replaceRuby = replaceRuby;
			this.cache = cache;
		}

		public ReadResult Read(string path)
		{
			var result = new ReadResult();
			var builder = new ChapterBuilder(result, Path.GetFileNameWithoutExtension(path));
			using (var doc = SpreadsheetDocument.Open(this.cache.CopyFile(path), false))
			{
				var book = doc.WorkbookPart;
				PropertyReader.FromOpenXml(doc, doc.ExtendedFilePropertiesPart, result.Properties);
				this.strings = book.SharedStringTablePart?.SharedStringTable?.Elements<SharedStringItem>().ToList() ?? new List<SharedStringItem>();
				var styles = book.WorkbookStylesPart?.Stylesheet;
				var custom = styles?.NumberingFormats?.Elements<NumberingFormat>().ToDictionary(f => f.NumberFormatId.Value, f => f.FormatCode.Value) ?? new Dictionary<uint, string>();
				this.formats = styles?.CellFormats?.Elements<CellFormat>()
					.Select(f => f.NumberFormatId?.Value ?? 0)
					.Select(id => new NumberFormat(custom.TryGetValue(id, out var code) || builtInFormats.TryGetValue(id, out code) ? code : "General"))
					.ToList() ?? new List<NumberFormat>();
				this.date1904 = book.Workbook.WorkbookProperties?.Date1904?.Value == true;
				foreach (var sheet in book.Workbook.Sheets.Elements<Sheet>())
				{
					// Chart sheets hold no cells; a sheet without cells makes no chapter.
					if (book.GetPartById(sheet.Id) is WorksheetPart part)
					{
						var rubies = new List<Tuple<int, int, int, string, string>>();
						var data = this.ReadSheet(part.Worksheet, rubies);
						if (data.Count > 0)
						{
							builder.AddTable(sheet.Name, data, rubies);
						}
					}
				}
			}

			return result;
		}

		private JDXTableData ReadSheet(Worksheet sheet, IList<Tuple<int, int, int, string, string>> rubies)
		{
			var data = new JDXTableData();
			var rowIndex = -1;
			foreach (var row in sheet.Descendants<Row>())
			{
				rowIndex = row.RowIndex != null ? (int)row.RowIndex.Value - 1 : rowIndex + 1;
				var colIndex = -1;
				foreach (var cell in row.Elements<Cell>())
				{
					var m = referenceRegex.Match(cell.CellReference?.Value ?? string.Empty);
					colIndex = m.Success ? ColumnIndex(m.Groups["col"].Value) : colIndex + 1;
					var r = m.Success ? int.Parse(m.Groups["row"].Value) - 1 : rowIndex;
					while (data.Count <= r)
					{
						data.Add(new List<string>());
					}

					while (data[r].Count <= colIndex)
					{
						data[r].Add(string.Empty);
					}

					data[r][colIndex] = this.GetText(cell, (pos, word, reading) => rubies.Add(System.Tuple.Create(r, colIndex, pos, word, reading)));
				}
			}

			return data;
		}

		/// <summary>
		/// "A" is 0, "Z" 25, "AA" 26.
		/// </summary>
		private static int ColumnIndex(string letters)
		{
			return letters.Aggregate(0, (n, c) => n * 26 + c - 'A' + 1) - 1;
		}

		/// <summary>
		/// The cell's text as shown: strings with their phonetic runs, numbers (also the cached
		/// result of a formula) through the number format of the cell's style, or the value.
		/// </summary>
		private string GetText(Cell cell, Action<int, string, string> addRuby)
		{
			var value = cell.CellValue?.Text ?? string.Empty;
			var type = cell.DataType?.Value;
			if (type == CellValues.SharedString && int.TryParse(value, out var i) && i < this.strings.Count)
			{
				return this.GetText(this.strings[i], addRuby);
			}

			if (type == CellValues.InlineString && cell.InlineString != null)
			{
				return this.GetText(cell.InlineString, addRuby);
			}

			if (type == CellValues.Boolean)
			{
				return value == "1" ? "TRUE" : "FALSE";
			}

			var style = (int)(cell.StyleIndex?.Value ?? 0);
			if ((type == null || type == CellValues.Number) && style < this.formats.Count && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
			{
				return this.formats[style].Format(number, CultureInfo.CurrentCulture, this.date1904);
			}

			return value;
		}

		/// <summary>
		/// Each phonetic run reads the base characters from its start up to its end index.
		/// </summary>
		private string GetText(RstType s, Action<int, string, string> addRuby)
		{
			var text = s.Text?.Text ?? string.Concat(s.Elements<Run>().Select(r => r.Text?.Text));
			var sb = new StringBuilder();
			var last = 0;
			foreach (var ph in s.Elements<PhoneticRun>().OrderBy(p => p.BaseTextStartIndex?.Value ?? 0))
			{
				var from = Math.Min(Math.Max((int)(ph.BaseTextStartIndex?.Value ?? 0), last), text.Length);
				var to = Math.Min(Math.Max((int)(ph.EndingBaseIndex?.Value ?? 0), from), text.Length);
				var word = text.Substring(from, to - from);
				var reading = ph.Text?.Text ?? string.Empty;
				sb.Append(text, last, from - last);
				addRuby(sb.Length, word, reading);
				sb.Append(this.replaceRuby ? reading : word);
				last = to;
			}

			sb.Append(text, last, text.Length - last);
			return sb.ToString();
		}
	}
}
