namespace Cydevex.JukeDoX.Documents.Reader
{
	using DocumentFormat.OpenXml.Packaging;
	using DocumentFormat.OpenXml.Spreadsheet;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Text.RegularExpressions;

	/// <summary>
	/// Reads an Excel workbook: one table chapter per worksheet, named after the sheet, with each
	/// cell at its place from A1.
	/// </summary>
	public class XlsxReader : IDocumentReader
	{
		private static readonly Regex referenceRegex = new Regex(@"^(?<col>[A-Z]+)(?<row>\d+)$");

		private readonly bool replaceRuby;
		private readonly IDocumentReadCacheService cache;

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
				var strings = book.SharedStringTablePart?.SharedStringTable?.Elements<SharedStringItem>().ToList() ?? new List<SharedStringItem>();
				foreach (var sheet in book.Workbook.Sheets.Elements<Sheet>())
				{
					// Chart sheets hold no cells.
					if (book.GetPartById(sheet.Id) is WorksheetPart part)
					{
						var rubies = new List<Tuple<int, int, int, string, string>>();
						var data = this.ReadSheet(part.Worksheet, strings, rubies);
						builder.AddTable(sheet.Name, data, rubies);
					}
				}
			}

			return result;
		}

		private JDXTableData ReadSheet(Worksheet sheet, IList<SharedStringItem> strings, IList<Tuple<int, int, int, string, string>> rubies)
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

					data[r][colIndex] = this.GetText(cell, strings, (pos, word, reading) => rubies.Add(System.Tuple.Create(r, colIndex, pos, word, reading)));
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
		/// The cell's text as stored: strings with their phonetic runs, the cached result of a
		/// formula, or the value. Numbers stay unformatted.
		/// </summary>
		private string GetText(Cell cell, IList<SharedStringItem> strings, Action<int, string, string> addRuby)
		{
			var value = cell.CellValue?.Text ?? string.Empty;
			var type = cell.DataType?.Value;
			if (type == CellValues.SharedString && int.TryParse(value, out var i) && i < strings.Count)
			{
				return this.GetText(strings[i], addRuby);
			}

			if (type == CellValues.InlineString && cell.InlineString != null)
			{
				return this.GetText(cell.InlineString, addRuby);
			}

			if (type == CellValues.Boolean)
			{
				return value == "1" ? "TRUE" : "FALSE";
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
