/*
 * Drives the dictionary manager view model, the import selection model and the FineSpeech entry
 * edit model against a VoiceControl built over default folders and settings. The manager test
 * registers entries directly in the selected dictionary, filters them, commits with OK, then
 * removes an entry and rolls back with Cancel. It checks both what CloseRequested reported and
 * what the engine dictionary finally holds. The import test exports entries, changes the
 * dictionary, then merges the export back according to the chosen ImportTask values. The edit
 * model tests show how the typed reading and the accent flags shape each other.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cydevex.JukeDoX.Controls.Voice.ViewModels;
using Cydevex.JukeDoX.Voices;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.FineSpeech.WPF.Model;
using Cydevex.Voices.GUI.Model;
using Xunit;

namespace JukeDoX.Tests
{
    public class DictionaryManagerViewModelTest
    {
        /// <summary>
        /// Every test entry gets the same kind cast from 1; no test here depends on what that kind
        /// means.
        /// </summary>
        private static VoiceDictionaryEntry Entry(string word, string reading) => new VoiceDictionaryEntry { Word = word, Reading = reading, Kind = (VoiceDictionaryEntryKinds)1 };

        /// <summary>
        /// Each entry becomes word plus reading, and the list is sorted, so assertions do not
        /// depend on dictionary order: 子猫 read ネコ becomes "子猫ネコ".
        /// </summary>
        private static string[] Words(IEnumerable<VoiceDictionaryEntry> es) => es.Select(e => e.Word + e.Reading).OrderBy(w => w).ToArray();

        [Fact]
        public void AddSearchRemoveThenOkSavesAndCancelRestores()
        {
            var voice = new VoiceControl(new VoiceControlInitInfo(new AppFolders()), new VoiceSetting());
            // the dialogs (add, modify, import, export) need WPF and are not opened here
            var vm = new DictionaryManagerViewModel(voice, null);
            var closes = new List<bool>();
            // Each close request appends its ok flag in order, so the later assertion expects OK's
            // true before Cancel's false.
            vm.CloseRequested += (s, ok) => closes.Add(ok);

            // what the entry dialog registers in the dictionary shown
            vm.SelectedDictionary.Value.Register(Entry("猫", "ネコ"));
            vm.SelectedDictionary.Value.Register(Entry("子猫", "ネコ"));
            // "子" matches only 子猫, so after UpdateSearch the filtered list holds one entry.
            vm.SearchText.Value = "子";
            vm.UpdateSearch.Execute();
            Assert.Equal(new[] { "子猫ネコ" }, Words(vm.Filtered.Value));

            // OK and Save commit the two entries, so IsNeedSave then reports nothing pending.
            vm.OK.Execute();
            vm.Save();
            Assert.False(vm.IsNeedSave());
            vm.SelectedEntry.Value = vm.Filtered.Value.Single();
            // Removing the single filtered entry empties the filter and makes the manager report
            // unsaved changes again.
            vm.Remove.Execute(vm.Filtered.Value.ToList());
            Assert.Empty(vm.Filtered.Value);
            Assert.True(vm.IsNeedSave());

            // Cancel and Restore go back to the state saved by OK, so the removed 子猫 is again in
            // the engine dictionary.
            vm.Cancel.Execute();
            vm.Restore();
            Assert.Equal(new[] { true, false }, closes);
            Assert.Equal(new[] { "子猫ネコ", "猫ネコ" }, Words(voice.FineSpeech.Dictionary));
        }

        [Fact]
        public void ImportAddsKeepsOrOverwritesAsChosenAlsoIntoTheMuteDictionary()
        {
            var voice = new VoiceControl(new VoiceControlInitInfo(new AppFolders()), new VoiceSetting());
            var fs = voice.FineSpeech.Dictionary;
            var path = Path.Combine(new AppFolders().TempFolder, "export.txt");
            // 鳥 is exported with a reading FineSpeech cannot take
            foreach (var e in new[] { Entry("猫", "ネコ"), Entry("犬", "イヌ"), Entry("馬", "ウマ"), Entry("鳥", "とり") }) fs.Register(e);
            // The export holds all four entries as first registered, before the changes below.
            using (var w = new DictionaryWriter(path)) w.Write(fs);
            // The dictionary now lacks 猫 and has new readings for 犬, 馬 and 鳥, so each import
            // choice leaves a visible trace in the result.
            fs.UnRegister("猫");
            fs.Register(Entry("犬", "ワンコ"));
            fs.Register(Entry("馬", "ウマウマ"));
            fs.Register(Entry("鳥", "トリ"));

            var model = new ImportSelectionModel(new DictionaryReader(File.OpenText(path)).GetEntries(), fs);
            // 犬 keeps its current ワンコ and 馬 is overwritten back to ウマ. 猫 is absent from the
            // dictionary and comes back as ウマ-style new entry ネコ. 鳥 keeps トリ, because the exported
            // とり is not applied.
            model.ImportingList.Single(i => i.Word == "犬").ImportTask = ImportTask.Keep;
            model.ImportingList.Single(i => i.Word == "馬").ImportTask = ImportTask.Overwrite;
            // GetResut yields the entries the choices select, and DictionaryService.Register
            // writes them into fs.
            DictionaryService.Register(fs, model.GetResut());
            Assert.Equal(new[] { "犬ワンコ", "猫ネコ", "馬ウマ", "鳥トリ" }, Words(fs));

            // Importing the same file into the mute dictionary adds all four words, and the words
            // come back with no reading.
            var mute = new ImportSelectionModel(new DictionaryReader(File.OpenText(path)).GetEntries(), voice.Mute);
            DictionaryService.Register(voice.Mute, mute.GetResut());
            Assert.Equal(new[] { "犬", "猫", "馬", "鳥" }, Words(voice.Mute));
        }

        [Fact]
        public void EntryModelEditsReadingAndAccentAndOverwrites()
        {
            var voice = new VoiceControl(new VoiceControlInitInfo(new AppFolders()), new VoiceSetting());
            var fs = voice.FineSpeech.Dictionary;
            fs.Register(Entry("猫", "ビョウ"));
            var model = new FineSpeechEditEntryModel(voice);
            // The model is given a hiragana reading and holds it in katakana, so ねこ becomes ネコ.
            model.Init(fs, "猫", "ねこ", null, true);
            Assert.Equal("ネコ", model.Reading);

            // Both kana are flagged, yet the reading carries a single mark after ネ, so a block
            // keeps one accent.
            model.Elements[0].HasAccent = true;
            model.Elements[1].HasAccent = true;
            Assert.Equal("ネ’コ", model.Reading);
            // 猫 is already registered with ビョウ, so the model reports an overwrite, and Overwrite
            // replaces that reading.
            Assert.True(model.IsOverwriting());
            model.Overwrite();
            Assert.Equal("ネ’コ", fs.Get("猫").Reading);
        }

        [Fact]
        public void EntryModelKeepsOneAccentPerBlockAndSetsPitchOfATypedReading()
        {
            var model = new FineSpeechEditEntryModel(new VoiceControl(new VoiceControlInitInfo(new AppFolders()), new VoiceSetting()));
            // The first block carries two accent marks; ＿ separates it from the second block,
            // which has none.
            model.Reading = "ア’イ’ウ＿エオ";

            // Only the first accent in a block is kept, so ア’イ’ウ becomes ア’イウ.
            Assert.Equal("ア’イウ＿エオ", model.Reading);
            // accent on the first: only it is high; no accent: all but the first are high
            Assert.Equal(new[] { true, false, false, false, true }, model.Elements.Where(e => e.IsAccnentSettable).Select(e => e.IsHighPosition));
        }
    }
}
