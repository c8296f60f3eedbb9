/*
 * Reads voice-setting tags out of a piece of tagged text and applies them to a VoiceSetting. Parse
 * runs one private parser per setting over the same text. Each parser takes its tag definition
 * from the injected VoiceTags, finds every occurrence with TagRegex, keeps only the last one, and
 * pulls the argument out of it with ValueRegex's named value group. Settings whose tag does not
 * appear in the text come back exactly as the caller passed them.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.Voices.FineSpeech.Tags;
using Cydevex.Voices.SAPI.Tags;
using Cydevex.Voices.Tags;

namespace Cydevex.JukeDoX.Voices
{
	internal class TagParser
	{
		/// <summary>
		/// Tag definitions that supply, for each setting, the pattern that finds a whole tag and
		/// the pattern whose named value group holds the tag's argument.
		/// </summary>
		private readonly VoiceTags tags;
		/// <summary>
		/// Voice name that ParseSVChange treats as selecting VoiceEngine.FineSpeech; any other name
		/// selects SAPI instead.
		/// </summary>
		private readonly string stdJpnLang;

		public TagParser(string stdJpnLang, VoiceTags tags)
		{
			this.tags = tags;
			this.stdJpnLang = stdJpnLang;
		}

		/// <summary>
		/// copy is the starting setting, and each parser overwrites only the fields whose tag
		/// appears, so the result merges the text's tags over the caller's values. The parsers
		/// touch separate fields, except that SVChange sets both DefaultEngine and SAPIName.
		/// </summary>
		public VoiceSetting Parse(string taggedtext, VoiceSetting copy)
		{
			this.ParseKind(taggedtext, ref copy);
			this.ParsePitch(taggedtext, ref copy);
			this.ParseSpeed(taggedtext, ref copy);
			this.ParseVolume(taggedtext, ref copy);
			this.ParseTone(taggedtext, ref copy);
			this.ParseIntonation(taggedtext, ref copy);
			this.ParseSVChange(taggedtext, ref copy);
			this.ParseSVS(taggedtext, ref copy);
			this.ParseSVV(taggedtext, ref copy);
			return copy;
		}

		private void ParseKind(string taggedtext, ref VoiceSetting copy)
		{
			var tag = this.tags.Kind;
			var matches = Regex.Matches(taggedtext, tag.TagRegex);
			if (matches.Count < 1) { return; }
			// The last occurrence wins: for text carrying kind tags A then B, FSKind becomes B.
			// Unlike the numeric parsers, the value is assigned without validation, so a tag whose
			// value group fails to match still overwrites FSKind.
			var value = Regex.Match(matches.OfType<Match>().Last().Value, tag.ValueRegex).Groups[VoiceTags.ValueGroupName].Value;
			copy.FSKind = value;
		}

		private void ParsePitch(string taggedtext, ref VoiceSetting copy)
		{
			var tag = this.tags.Pitch;
			var matches = Regex.Matches(taggedtext, tag.TagRegex);
			if (matches.Count < 1) { return; }
			// As in every numeric parser here, only the last tag counts: with pitch tags valued 10
			// then 20, FSPitch ends at 20.
			var str = Regex.Match(matches.OfType<Match>().Last().Value, tag.ValueRegex).Groups[VoiceTags.ValueGroupName].Value;
			var val = 0;
			// A non-integer value, including one the value pattern failed to capture, leaves
			// FSPitch unchanged instead of throwing.
			if (Int32.TryParse(str, out val))
			{
				copy.FSPitch = val;
			}
		}

		private void ParseSpeed(string taggedtext, ref VoiceSetting copy)
		{
			var tag = this.tags.Speed;
			var matches = Regex.Matches(taggedtext, tag.TagRegex);
			if (matches.Count < 1) { return; }
			var str = Regex.Match(matches.OfType<Match>().Last().Value, tag.ValueRegex).Groups[VoiceTags.ValueGroupName].Value;
			var val = 0;
			if (Int32.TryParse(str, out val))
			{
				copy.FSSpeed = val;
			}
		}

		private void ParseVolume(string taggedtext, ref VoiceSetting copy)
		{
			var tag = this.tags.Volume;
			var matches = Regex.Matches(taggedtext, tag.TagRegex);
			if (matches.Count < 1) { return; }
			var str = Regex.Match(matches.OfType<Match>().Last().Value, tag.ValueRegex).Groups[VoiceTags.ValueGroupName].Value;
			var val = 0;
			if (Int32.TryParse(str, out val))
			{
				copy.FSVolume = val;
			}
		}

		private void ParseTone(string taggedtext, ref VoiceSetting copy)
		{
			var tag = this.tags.Tone;
			var matches = Regex.Matches(taggedtext, tag.TagRegex);
			if (matches.Count < 1) { return; }
			var str = Regex.Match(matches.OfType<Match>().Last().Value, tag.ValueRegex).Groups[VoiceTags.ValueGroupName].Value;
			var val = 0;
			if (Int32.TryParse(str, out val))
			{
				copy.FSTone = val;
			}
		}

		private void ParseIntonation(string taggedtext, ref VoiceSetting copy)
		{
			var tag = this.tags.Intonation;
			var matches = Regex.Matches(taggedtext, tag.TagRegex);
			if (matches.Count < 1) { return; }
			var str = Regex.Match(matches.OfType<Match>().Last().Value, tag.ValueRegex).Groups[VoiceTags.ValueGroupName].Value;
			var val = 0;
			if (Int32.TryParse(str, out val))
			{
				copy.FSIntonation = val;
			}
		}

		private void ParseSVChange(string taggedtext, ref VoiceSetting copy)
		{
			var tag = this.tags.SVChange;
			var matches = Regex.Matches(taggedtext, tag.TagRegex);
			if (matches.Count < 1) { return; }
			var str = Regex.Match(matches.OfType<Match>().Last().Value, tag.ValueRegex).Groups[VoiceTags.ValueGroupName].Value;
			// This is an exact, case-sensitive string comparison, so only the configured standard
			// name switches to VoiceEngine.FineSpeech. In that case SAPIName keeps its previous
			// value.
			if (str == this.stdJpnLang)
			{
				copy.DefaultEngine = VoiceEngine.FineSpeech;
			}
			else
			{
				copy.DefaultEngine = VoiceEngine.SAPI;
				copy.SAPIName = str;
			}
		}

		private void ParseSVS(string taggedtext, ref VoiceSetting copy)
		{
			var tag = this.tags.SVS;
			var matches = Regex.Matches(taggedtext, tag.TagRegex);
			if (matches.Count < 1) { return; }
			var str = Regex.Match(matches.OfType<Match>().Last().Value, tag.ValueRegex).Groups[VoiceTags.ValueGroupName].Value;
			var val = 0;
			// The same last-tag-wins, integer-only rule applies here. These SAPI fields are set
			// whichever engine DefaultEngine selects.
			if (Int32.TryParse(str, out val))
			{
				copy.SAPISpeed = val;
			}
		}

		private void ParseSVV(string taggedtext, ref VoiceSetting copy)
		{
			var tag = this.tags.SVV;
			var matches = Regex.Matches(taggedtext, tag.TagRegex);
			if (matches.Count < 1) { return; }
			var str = Regex.Match(matches.OfType<Match>().Last().Value, tag.ValueRegex).Groups[VoiceTags.ValueGroupName].Value;
			var val = 0;
			if (Int32.TryParse(str, out val))
			{
				copy.SAPIVolume = val;
			}
		}
	}
}
