/*
 * Reads a text file into a single chapter named after the file, one paragraph per line.
 * Aozora-style ruby is either left as written, reduced to its base text, or replaced by its
 * reading, depending on the mode. Each ruby found is recorded as a RubyPair carrying its character
 * offset within the chapter's processed text. Offsets advance by each processed line's length plus
 * the length of Environment.NewLine.
 */
namespace Cydevex.JukeDoX.Documents.Texts.Text
{
	using Cydevex.IO;
	using Cydevex.JukeDoX.ChapterList;
	using Cydevex.JukeDoX.Documents.Chapter;
	using Cydevex.JukeDoX.Documents.Reader;
	using System;
	using System.IO;
	using System.Text;
	using System.Text.RegularExpressions;

	/// <summary>
	/// Reads a text file as one chapter, a line a paragraph, handling Aozora Bunko ruby:
	/// ｜base《reading》, or 漢字《よみ》 where the ruby covers the run of kanji before it.
	/// </summary>
	public class AozoraTextReader : IDocumentReader
	{
		/// <summary>
		/// The first alternative takes a base opened by a full-width or half-width bar; the second
		/// takes a run of CJK ideographs (and 々〆〇ヶ) directly before 《. At each position the bar
		/// form is tried first.
		/// </summary>
		private static readonly Regex rubyRegex = new Regex(
			@"[｜|](?<base>[^｜|《》]+)《(?<reading>[^《》]+)》|(?<base>[\p{IsCJKUnifiedIdeographs}々〆〇ヶ]+)《(?<reading>[^《》]+)》");

		private readonly TextAozoraRubyMode mode;

		public AozoraTextReader(TextAozoraRubyMode mode)
		{
			this.mode = mode;
		}

		public ReadResult Read(string path)
		{
			string text;
			using (var fs = File.OpenRead(path))
			{
				text = fs.ReadAsText();
			}

			var result = new ReadResult();
			var name = Path.GetFileNameWithoutExtension(path);
			var section = new JDXSection();
			var chapter = new JDXChapter { Name = name, Level = 0, Section = section };
			result.ChapterTree.Name = name;
			result.ChapterTree.Children.Add(chapter);

			var offset = 0;
			using (var reader = new StringReader(text))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					// offset is where this line starts in the chapter text built so far.
					var s = this.ReadRuby(line, chapter, offset, result);
					section.Paragraphs.Add(s.Length == 0 ? new Contents() : new Contents { new Content(s) });
					// The processed length is used, not the raw line's, so the offsets match the
					// text actually stored. Example: with a two-character NewLine, a line that
					// becomes five characters moves offset on by 7.
					offset += s.Length + Environment.NewLine.Length;
				}
			}

			// An empty file still gives the editor a paragraph to type in.
			if (section.Paragraphs.Count == 0)
			{
				section.Paragraphs.Add(new Contents());
			}

			return result;
		}

		private string ReadRuby(string line, JDXChapter chapter, int offset, ReadResult result)
		{
			// In Nothing mode the markup stays in the text and no RubyPair is recorded.
			if (this.mode == TextAozoraRubyMode.Nothing)
			{
				return line;
			}

			var sb = new StringBuilder();
			var last = 0;
			foreach (Match m in rubyRegex.Matches(line))
			{
				sb.Append(line, last, m.Index - last);
				var word = m.Groups["base"].Value;
				var reading = m.Groups["reading"].Value;
				// offset + sb.Length is where the replacement starts in the output. Example: line
				// 今日《きょう》は at offset 10 records the pair at 10, and in KanjiFirst mode yields 今日は.
				result.Rubies.Add(new RubyPair(word, reading, chapter, offset + sb.Length));
				// KanjiFirst keeps the base text; any other mode that reaches here puts the
				// reading in its place.
				sb.Append(this.mode == TextAozoraRubyMode.KanjiFirst ? word : reading);
				last = m.Index + m.Length;
			}

			// Copies the tail after the last match; with no match at all, the whole line is
			// copied.
			sb.Append(line, last, line.Length - last);
			return sb.ToString();
		}
	}
}
