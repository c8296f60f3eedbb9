/*
 * Covers MuteDictionary's save and load through one file with its dirty tracking, and the OK
 * command of the mute entry dialog. The second test switches the reactive scheduler to immediate,
 * so OK's CanExecute follows the text as soon as it is set.
 */
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using Cydevex.JukeDoX.ViewModels;
using Cydevex.JukeDoX.Voices.Mute;
using Cydevex.Voices.Dictionary;
using Reactive.Bindings;
using Xunit;

namespace JukeDoX.Tests
{
    public class MuteDictionaryTest
    {
        [Fact]
        public void SavedWordsLoadSortedAndDirtyTracksChanges()
        {
            var path = Path.GetTempFileName();
            var dic = new MuteDictionary(new MuteDictionaryReader(path), new MuteDictionaryWriter(path));
            // ん is given a reading and registered before あ.
            dic.Register(new VoiceDictionaryEntry { Word = "ん", Reading = "ン" });
            dic.Register(new VoiceDictionaryEntry { Word = "あ" });
            Assert.True(dic.IsDirty());

            dic.Save();
            Assert.False(dic.IsDirty());

            var loaded = new MuteDictionary(new MuteDictionaryReader(path), new MuteDictionaryWriter(path));
            // Words load sorted regardless of registration order, and a reading does not survive
            // the file: ン comes back empty.
            Assert.Equal(new[] { "あ", "ん" }, loaded.Select(e => e.Word));
            Assert.Equal("", loaded.Get("ん").Reading);

            // UnRegister marks the loaded dictionary dirty, and Restore returns it to the saved
            // state.
            loaded.UnRegister("あ");
            Assert.True(loaded.IsDirty());
            loaded.Restore();
            Assert.False(loaded.IsDirty());
        }

        [Fact]
        public void EntryDialogOkRunsOnlyOnANewWord()
        {
            // no UI thread here: a command's state follows its source at once
            ReactivePropertyScheduler.SetDefault(ImmediateScheduler.Instance);
            var path = Path.GetTempFileName();
            var vm = new MuteDictionaryEntryViewModel();
            // as the manager's Add opens it: the mute dictionary, no word
            vm.Dic.Value = new MuteDictionary(new MuteDictionaryReader(path), new MuteDictionaryWriter(path));
            // With no text, OK cannot run; with "あ" in an empty mute dictionary, it can.
            vm.Text.Value = null;
            Assert.False(vm.OK.CanExecute());

            vm.Text.Value = "あ";
            Assert.True(vm.OK.CanExecute());
        }
    }
}
