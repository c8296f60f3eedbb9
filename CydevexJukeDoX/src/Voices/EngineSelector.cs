/*
 * Decides, per text item, how it is voiced, using the tag regexes of the SPause and SVChange
 * objects given at construction. IsNull reports whether an item contains a pause tag. IsFS reports
 * whether an item's voice-change tag selects the stored Japanese language string; if the item has
 * no such tag, the answer falls back to whether the setting's default engine is FineSpeech.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text.RegularExpressions;
using System.Windows;
using Cydevex.Voices.Tags;
using Cydevex.JukeDoX.WindowManaging;

namespace Cydevex.JukeDoX.Voices
{
	internal class EngineSelector
	{
		private readonly string stdJpnLang;
		private readonly SVChange svchange;
		private readonly SPause sPause;

		public EngineSelector(string stdJpnLang, SVChange svchange, SPause spause)
		{
			this.stdJpnLang = stdJpnLang;
			this.svchange = svchange;
			sPause = spause;
		}

		public bool IsNull(string item)
		{
			return Regex.IsMatch(item, sPause.TagRegex);
		}

		public bool IsFS(string item, VoiceSetting currentSetting)
		{
			var match = Regex.Match(item, svchange.TagRegex);
			if (match == null)
				return currentSetting.DefaultEngine == VoiceEngine.FineSpeech;

			if (!match.Success)
				return currentSetting.DefaultEngine == VoiceEngine.FineSpeech;

			// Only the first voice-change tag in the item is read, and its value group must equal
			// stdJpnLang exactly, including case.
			return Regex.Match(match.Value, svchange.ValueRegex, RegexOptions.ExplicitCapture).Groups[VoiceTags.ValueGroupName].Value == stdJpnLang;
		}
	}
}
