namespace Cydevex.JukeDoX.Documents
{
	using Cydevex.JukeDoX.ChapterList;
	using Cydevex.JukeDoX.Documents.Reader;
	using Cydevex.JukeDoX.Voices;
	using Cydevex.JukeDoX.Voices.FineSpeech.UserDictionary;
	using Cydevex.Voices.Dictionary;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Registers each ruby word with its reading in the user dictionary of the voice that reads it
	/// there, as a noun. Words already in that dictionary, and entries it does not accept, are left
	/// out.
	/// </summary>
	public class AutoRubySaver : IAutoRubySaver
	{
		private readonly ReaderSetting setting;
		private readonly IVoiceService voice;
		private readonly FSUserDicConverter conv = new FSUserDicConverter();

		public AutoRubySaver(ReaderSetting setting, IVoiceService voice)
		{
			this.setting = setting;
			this.voice = voice;
		}

		public int Register(JDXChapterTree tree, IEnumerable<RubyPair> rubies)
		{
			if (!this.setting.AutoRegisterRuby)
			{
				return 0;
			}

			var chapters = tree.GetAllChapters().ToList();
			var texts = chapters.Select(c => c.ToString()).ToList();
			var changed = new HashSet<IVoiceDictionary>();
			var count = 0;
			foreach (var r in rubies.GroupBy(r => r.Word).Select(g => g.First()))
			{
				// The voice is chosen by the tags in the text before the word, as in playback.
				var i = chapters.IndexOf(r.Chapter);
				var context = string.Concat(texts.Take(i)) + texts[i].Substring(0, r.Offset);
				var dic = this.voice.GetDictionary(context);
				// Ruby is read in hiragana; like the dictionary screen, the engine's form (katakana) is
				// used where it converts.
				var entry = new VoiceDictionaryEntry
				{
					Word = this.conv.ConvertWord(r.Word) ?? r.Word,
					Reading = this.conv.ConvertReading(r.Reading) ?? r.Reading,
					Kind = VoiceDictionaryEntryKinds.Noun,
				};
				if (dic == null || dic.Contains(entry.Word) || !dic.Validator.IsValid(entry))
				{
					continue;
				}

				dic.Register(entry);
				changed.Add(dic);
				count++;
			}

			foreach (var dic in changed)
			{
				dic.Save();
			}

			return count;
		}
	}
}
