namespace Cydevex.JukeDoX.Documents
{
	using System.Text;
	using System.Windows.Documents;

	/// <summary>
	/// Text positions counted in text characters only; images and element edges count nothing.
	/// All methods here count the same way.
	/// </summary>
	public static class ParagraphExtension
	{
		public static string GetText(this Paragraph p)
		{
			return GetText(p.ContentStart, p.ContentEnd);
		}

		/// <summary>
		/// A position outside any paragraph moves to the end of the paragraph before it, or to the
		/// start of the one after it. Null when the document has no paragraph.
		/// </summary>
		public static ParagraphOffset GetParagraphOffset(this TextPointer tp)
		{
			var pos = tp;
			while (pos != null && pos.Paragraph == null)
			{
				pos = pos.GetNextContextPosition(LogicalDirection.Backward);
			}

			if (pos == null)
			{
				pos = tp;
				while (pos != null && pos.Paragraph == null)
				{
					pos = pos.GetNextContextPosition(LogicalDirection.Forward);
				}
			}

			if (pos == null)
			{
				return null;
			}

			return new ParagraphOffset(pos.Paragraph, GetText(pos.Paragraph.ContentStart, pos));
		}

		/// <summary>
		/// Past the end of the document gives the last position reached.
		/// </summary>
		public static TextPointer GetTextPositionAtOffset(this TextPointer tp, int offset)
		{
			var pos = tp;
			while (true)
			{
				if (pos.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
				{
					var len = pos.GetTextRunLength(LogicalDirection.Forward);
					if (offset <= len)
					{
						return pos.GetPositionAtOffset(offset);
					}

					offset -= len;
				}
				else if (offset == 0)
				{
					return pos;
				}

				var next = pos.GetNextContextPosition(LogicalDirection.Forward);
				if (next == null)
				{
					return pos;
				}

				pos = next;
			}
		}

		private static string GetText(TextPointer from, TextPointer to)
		{
			var sb = new StringBuilder();
			for (var pos = from; pos != null && pos.CompareTo(to) < 0; pos = pos.GetNextContextPosition(LogicalDirection.Forward))
			{
				if (pos.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
				{
					var s = pos.GetTextInRun(LogicalDirection.Forward);
					var max = pos.GetOffsetToPosition(to);
					sb.Append(s.Length > max ? s.Substring(0, max) : s);
				}
			}

			return sb.ToString();
		}
	}
}
