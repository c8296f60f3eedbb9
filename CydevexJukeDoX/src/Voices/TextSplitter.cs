/*
 * Cuts text into speakable segments by asking six boundary finders, in a fixed order, where the
 * current piece should end. GetNextIndex hands each finder the window left over by the finder
 * before it, so the result is the earliest boundary any of them reports. GetPrevIndex does the
 * mirror search backwards from an end index and returns the latest boundary. Split calls
 * GetNextIndex repeatedly from the previous boundary and yields the substrings in between. The
 * finders cover pause tags, voice-change tags, line breaks, sentence-end marks, reading marks,
 * and, for long stretches only, spaces or particles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.Voices;

namespace Cydevex.JukeDoX.Voices
{
	public class TextSplitter : Cydevex.Voices.ITextSplitter
	{
		private readonly SPauseTextSplitterImpl spause;
		private readonly SVChangeTextSplitterImpl svchange;
		private readonly NewLineTextSplitterImpl nl;
		private readonly EolMarkTextSplitterImpl eol;
		private readonly ReadingMarkTextSplitterImpl reading;
		private readonly ContentTextSplitterImpl content;

		public TextSplitter(
			Cydevex.Voices.Tags.SVChange svchange,
			Cydevex.Voices.Tags.SPause spause
		)
		{
			this.spause = new SPauseTextSplitterImpl(spause);
			this.svchange = new SVChangeTextSplitterImpl(svchange);
			this.nl = new NewLineTextSplitterImpl();
			this.eol = new EolMarkTextSplitterImpl();
			this.reading = new ReadingMarkTextSplitterImpl();
			this.content = new ContentTextSplitterImpl();
		}

		/// <summary>
		/// The loop stops when a step makes no progress or reaches the end of str, so an empty
		/// string yields nothing.
		/// </summary>
		public IEnumerable<string> Split(string str)
		{
			var index = 0;
			while (true)
			{
				var nextindex = GetNextIndex(str, index, str.Length - index);
				var len = nextindex - index;
				if (len == 0)
				{
					yield break;
				}
				yield return str.Substring(index, len);
				if (nextindex >= str.Length)
				{
					yield break;
				}
				index = nextindex;
			}
		}

		public int GetNextIndex(string text, int startIndex, int len)
		{
			// len is clamped so the window never runs past the text. Each finder receives the
			// window [startIndex, retIndex) as narrowed by the finders before it and returns an
			// index inside it, so the order decides which boundary wins. Example: in "あいう、えお。"
			// from 0, the sentence-end finder first narrows the window to 7; the reading-mark
			// finder then finds 、 at 3 and narrows it to 4, so the first segment is "あいう、".
			len = Math.Min(text.Length - startIndex, len);
			var retIndex = startIndex + len;
			retIndex = this.spause.GetMinIndex(text, startIndex, retIndex - startIndex);
			retIndex = this.svchange.GetMinIndex(text, startIndex, retIndex - startIndex);
			retIndex = this.nl.GetMinIndex(text, startIndex, retIndex - startIndex);
			retIndex = this.eol.GetMinIndex(text, startIndex, retIndex - startIndex);
			retIndex = this.reading.GetMinIndex(text, startIndex, retIndex - startIndex);
			retIndex = this.content.GetMinIndex(text, startIndex, retIndex - startIndex);
			return retIndex;
		}

		public int GetPrevIndex(string text, int endIndex, int len)
		{
			// This is the backward counterpart. The window is the len characters before endIndex,
			// clamped at 0. Each finder searches from the current retIndex to endIndex and can
			// only move it forward, so the result is the last boundary found, or the window start
			// when there is none.
			len = Math.Min(endIndex, len);
			var startIndex = endIndex - len;
			var retIndex = startIndex;
			retIndex = this.spause.GetMaxIndex(text, retIndex, len - (retIndex - startIndex));
			retIndex = this.svchange.GetMaxIndex(text, retIndex, len - (retIndex - startIndex));
			retIndex = this.nl.GetMaxIndex(text, retIndex, len - (retIndex - startIndex));
			retIndex = this.eol.GetMaxIndex(text, retIndex, len - (retIndex - startIndex));
			retIndex = this.reading.GetMaxIndex(text, retIndex, len - (retIndex - startIndex));
			retIndex = this.content.GetMaxIndex(text, retIndex, len - (retIndex - startIndex));
			return retIndex;
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private void _Test(string text, int startIndex, int len)
		{
			var seg = text.Substring(startIndex, len);
		}
	}

	internal class SPauseTextSplitterImpl :
		ITextSplitterImpl
	{
		private readonly Regex regEx;
		private readonly Regex rRegEx;

		public SPauseTextSplitterImpl(Cydevex.Voices.Tags.SPause spause)
		{
			var regstr = string.Concat("(", spause.TagRegex, ")");
			this.regEx = new Regex(regstr, RegexOptions.Compiled);
			// The right-to-left copy finds the occurrence nearest the window's end, which
			// GetMaxIndex needs.
			this.rRegEx = new Regex(regstr, RegexOptions.Compiled | RegexOptions.RightToLeft);
		}

		public int GetMinIndex(string text, int startIndex, int len)
		{
			var m = this.regEx.Match(text, startIndex, len);
			var index = startIndex + len;
			if (m.Success)
			{
				// A tag right at startIndex becomes a segment of its own, ending after the tag. A
				// tag further on ends the segment just before it, so the text before a tag and the
				// tag itself land in separate segments.
				if (startIndex == m.Index)
				{
					return startIndex + m.Length;
				}
				index = m.Index;
			}
			return index;
		}

		public int GetMaxIndex(string text, int startIndex, int len)
		{
			var m = this.rRegEx.Match(text, startIndex, len);
			var index = startIndex;
			if (m.Success)
			{
				// Returning the end of the last tag keeps that tag with the text before the
				// backward cut.
				index = m.Index + m.Length;
			}
			return index;
		}
	}

	internal class SVChangeTextSplitterImpl :
		ITextSplitterImpl
	{
		private readonly Regex regEx;
		private readonly Regex rRegEx;

		public SVChangeTextSplitterImpl(Cydevex.Voices.Tags.SVChange svchange)
		{
			// The lookahead makes every match zero-width, so a match marks where a voice-change
			// tag starts without consuming it, and segments begin with the tag.
			var regstr = string.Concat("(?=", svchange.TagRegex, ")");
			this.regEx = new Regex(regstr, RegexOptions.Compiled);
			this.rRegEx = new Regex(regstr, RegexOptions.Compiled | RegexOptions.RightToLeft);
		}

		public int GetMinIndex(string text, int startIndex, int len)
		{
			var reti = startIndex + len;
			var m = this.regEx.Match(text, startIndex, len);
			if (m.Success)
			{
				// When the window already starts at a tag, that match is skipped and the segment
				// runs to the next tag's start, keeping the tag at the head of the text after it.
				// With no further tag, the whole window is kept.
				if (startIndex == m.Index)
				{
					var m2 = m.NextMatch();
					if (m2.Success)
					{
						reti = m2.Index;
					}
				}
				else
				{
					reti = m.Index;
				}
			}
			return reti;
		}

		public int GetMaxIndex(string text, int startIndex, int len)
		{
			var reti = startIndex;
			var m = this.rRegEx.Match(text, startIndex, len);
			if (m.Success)
			{
				// The start of the last tag in the window is the latest cut that still keeps that
				// tag with the text following it.
				reti = m.Index;
			}
			return reti;
		}
	}

	internal class NewLineTextSplitterImpl :
		ITextSplitterImpl
	{
		private readonly Regex regEx;
		private readonly Regex rRegEx;

		public NewLineTextSplitterImpl()
		{
			var regstr = @"(?:[\r\n]+)";
			this.regEx = new Regex(regstr, RegexOptions.Compiled);
			this.rRegEx = new Regex(regstr, RegexOptions.Compiled | RegexOptions.RightToLeft);
		}

		public int GetMinIndex(string text, int startIndex, int len)
		{
			var reti = startIndex + len;
			var m = this.regEx.Match(text, startIndex, len);
			if (m.Success)
			{
				// The cut falls after the whole run of CR/LF characters, so line breaks stay at
				// the end of the preceding segment: in "ab\r\ncd" from 0, the result is 4.
				reti = m.Index + m.Length;
			}
			return reti;
		}

		public int GetMaxIndex(string text, int startIndex, int len)
		{
			var reti = startIndex;
			var m = this.rRegEx.Match(text, startIndex, len);
			if (m.Success)
			{
				reti = m.Index + m.Length;
			}
			return reti;
		}
	}

	internal class EolMarkTextSplitterImpl :
		ITextSplitterImpl
	{
		private readonly Regex regEx;
		private readonly Regex rRegEx;

		public EolMarkTextSplitterImpl()
		{
			// Matches runs of 。, or runs of ？！?!, each optionally followed by a closing 」. It also
			// matches runs of '.' not followed by a digit, so a decimal number such as 3.14 is not
			// split.
			var regstr = @"(?:(?:。+」?)|(?:[？！\?!]+」?)|(?:\.+(?!\d)))";
			this.regEx = new Regex(regstr, RegexOptions.Compiled);
			this.rRegEx = new Regex(regstr, RegexOptions.Compiled | RegexOptions.RightToLeft);
		}

		public int GetMinIndex(string text, int startIndex, int len)
		{
			var reti = startIndex + len;
			var m = this.regEx.Match(text, startIndex, len);
			if (m.Success)
			{
				reti = m.Index + m.Length;
			}
			return reti;
		}

		public int GetMaxIndex(string text, int startIndex, int len)
		{
			var reti = startIndex;
			var m = this.rRegEx.Match(text, startIndex, len);
			if (m.Success)
			{
				reti = m.Index + m.Length;
			}
			return reti;
		}
	}

	internal class ReadingMarkTextSplitterImpl :
		ITextSplitterImpl
	{
		private readonly Regex regEx;
		private readonly Regex rRegEx;

		public ReadingMarkTextSplitterImpl()
		{
			// Matches runs of 、, or commas not followed by a digit, so a thousands separator as in
			// 1,000 causes no cut.
			var regstr = @"(?:(?:、+)|(?:,+(?!\d)))";
			this.regEx = new Regex(regstr, RegexOptions.Compiled);
			this.rRegEx = new Regex(regstr, RegexOptions.Compiled | RegexOptions.RightToLeft);
		}

		public int GetMinIndex(string text, int startIndex, int len)
		{
			var reti = startIndex + len;
			var m = this.regEx.Match(text, startIndex, len);
			if (m.Success)
			{
				reti = m.Index + m.Length;
			}
			return reti;
		}

		public int GetMaxIndex(string text, int startIndex, int len)
		{
			var reti = startIndex;
			var m = this.rRegEx.Match(text, startIndex, len);
			if (m.Success)
			{
				reti = m.Index + m.Length;
			}
			return reti;
		}
	}

	internal class ContentTextSplitterImpl : ITextSplitterImpl
	{
		private readonly Regex regEx;
		private readonly Regex rRegEx;
		private static readonly string[] breakWords;
		private static readonly int contentLength;
		private static readonly int searchOffset;

		static ContentTextSplitterImpl()
		{
			// Windows shorter than contentLength are never cut here. searchOffset keeps the first
			// 50 characters out of the forward search, so a cut leaves a segment of more than 50
			// characters.
			contentLength = 150;
			searchOffset = 50;
			// Japanese particles after which an overlong stretch may be cut.
			breakWords = new[] { 
				"が",
				"の",
				"を",
				"に",
				"へ",
				"と",
				"より",
				"から",
				"で",
				"や",
				"ば",
				"ても",
				"でも",
				"から",
				"ので",
				"けれども",
				"けれど",
				"のに",
				"ながら",
				"たり",
				"だり",
				"なり",
				"つつ",
				"ものの",
				"ところで"
			};
		}

		public ContentTextSplitterImpl()
		{
			var wordGroups = from word in breakWords select "(?:" + word + ")";
			var wordAlternation = string.Join("|", wordGroups);
			// Matches either a run of spaces, or a break word immediately followed by a CJK
			// ideograph (surrogate code units included). The cut therefore falls after the
			// particle and before the ideograph.
			var regstr = "( +)|(?:(?:" + wordAlternation + ")(?=[々〇〻\\u3400-\\u9FFF\\uF900-\\uFAFF\\uD840-\\uD87F\\uDC00-\\uDFFF]))";
			this.regEx = new Regex(regstr, RegexOptions.Compiled);
			this.rRegEx = new Regex(regstr, RegexOptions.Compiled | RegexOptions.RightToLeft);
		}

		public int GetMinIndex(string text, int startIndex, int len)
		{
			// This finder runs last in GetNextIndex, so len is already shortened by every earlier
			// boundary, and it only acts when none of them occurs within 150 characters. Example:
			// a 200-character window with a の at 80 followed by a kanji yields 81; with no match,
			// the whole window, 200, is kept.
			if (len < contentLength)
			{
				return startIndex + len;
			}
			var reti = startIndex + len;
			var m = this.regEx.Match(text, startIndex + searchOffset, len - searchOffset);
			if (m.Success)
			{
				reti = m.Index + m.Length;
			}
			return reti;
		}

		public int GetMaxIndex(string text, int startIndex, int len)
		{
			if (len < contentLength)
			{
				return startIndex;
			}
			var reti = startIndex;
			// Backwards, the last searchOffset characters of the window are excluded from the
			// search, so the cut lands at least 50 characters before the window end.
			if (len > searchOffset)
			{
				len -= searchOffset;
			}
			var m = this.rRegEx.Match(text, startIndex, len);
			if (m.Success)
			{
				reti = m.Index + m.Length;
			}
			return reti;
		}
	}
}
