/*
 * Defines AppFolders, the folder service the tests share, and checks the chapter panel's check
 * commands on a two-level tree: A with A1 and A2, then B. The checks delegate reads IsSelected of
 * the four chapters, and the assertions fix the order as A, A1, A2, B. Each assertion therefore
 * shows one state of the whole tree.
 */
using System;
using System.IO;
using System.Linq;
using Cydevex.JukeDoX;
using Cydevex.JukeDoX.ChapterList;
using Cydevex.JukeDoX.Controls.ChapterList.ViewModels;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Voices;
using Xunit;

namespace JukeDoX.Tests
{
    // The engines' stand-ins are in the test's output folder, the user's data in a temporary folder
    internal class AppFolders : IAppFolderService
    {
        public string ExeFolder => AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Each instance creates its own random temporary folder, and TempFolder returns the same
        /// path. The user data and temp files of one test share one place, apart from other tests.
        /// </summary>
        public string UserRomingFolder { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        public string TempFolder => UserRomingFolder;
    }

    public class ChapterPanelViewModelTest
    {
        [Fact]
        public void CheckCommandsTickLeavesAndTheTargetsSubtree()
        {
            var folders = new AppFolders();
            var voice = new VoiceControl(new VoiceControlInitInfo(folders), new VoiceSetting());
            var docman = DocumentManagerTest.Manager(folders);
            var tree = new JDXChapterTree();
            var a = new JDXChapter { Name = "A" };
            a.Children.Add(new JDXChapter { Name = "A1" });
            a.Children.Add(new JDXChapter { Name = "A2" });
            tree.Children.Add(a);
            tree.Children.Add(new JDXChapter { Name = "B" });
            var file = new DocumentFile(Path.Combine(folders.TempFolder, "a.txt")) { Document = new DocumentData(tree, new DocumentProperty(), new PlaybackSetting()) };
            docman.FileList.Add(file);
            docman.SetCurrentFile(file);
            var vm = new ChapterPanelViewModel(docman, new PlaybackService(new PlaybackSetting(), docman, voice, null), null);
            Func<bool[]> checks = () => tree.GetAllChapters().Select(c => c.IsSelected).ToArray();

            // Only leaves are ticked: A has children, so it stays false.
            vm.CheckAllLeaf.Execute();
            Assert.Equal(new[] { false, true, true, true }, checks());
            vm.TargetChapter.Value = a;
            // With A as target, A itself and its subtree are ticked, and B keeps its earlier tick.
            vm.CheckUnder.Execute();
            Assert.Equal(new[] { true, true, true, true }, checks());
            vm.UnCheckUnder.Execute();
            Assert.Equal(new[] { false, false, false, true }, checks());
            // With no target, UnCheckUnder clears the whole tree, including B, which lay outside
            // A.
            vm.TargetChapter.Value = null;
            vm.UnCheckUnder.Execute();
            Assert.Equal(new[] { false, false, false, false }, checks());
        }
    }
}
