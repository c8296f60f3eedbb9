/*
 * The main window's view model ties window layout, panel visibility, menu display and playback
 * modes to settings objects, and exposes commands that forward to document, dialog, playback,
 * recording, activation, update and window services. The service constructor stores its
 * collaborators, then builds properties kept two-way in sync with WindowSetting, so layout changes
 * flow into the settings object. It also builds derived read-only properties that invert or
 * combine those values. Commands whose availability depends on state are built from observables,
 * so their CanExecute follows recording capability, activation or panel visibility without extra
 * code. The parameterless constructor fills only fixed display values and leaves every service and
 * command null.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.Activation;
using Cydevex.JukeDoX.Dialog;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Recording;
using Cydevex.JukeDoX.UpdateCheck;
using Cydevex.JukeDoX.Voices;
using Cydevex.JukeDoX.WindowManaging;

namespace Cydevex.JukeDoX.ViewModels
{
    /// <summary>
    /// Holds no logic of its own beyond three private handlers and two snapshot helpers; each
    /// command body either sets a settings value or calls into a service.
    /// </summary>
    internal class MainWindowViewModel
    {
        /// <summary>
        /// Set only by the service constructor. Docman, playback, recording and allSetting are read
        /// again later by the private handlers, so they must be non-null whenever those handlers
        /// run.
        /// </summary>
        private readonly DocumentManager docman;
        private readonly WindowSetting winset;
        private readonly IDocumentDialogService dialog;
        private readonly IDocumentPropertyService props;
        private readonly IPlaybackService playback;
        private readonly IVoiceDictionaryService dictionary;
        private readonly IRecordingService recording;
        private readonly IActivationService activate;
        private readonly IUpdateChekerService update;
        private readonly IAppDialogService appdiag;
        private readonly IWindowService window;
        private readonly AllSetting allSetting;

        public MainWindowViewModel(
            DocumentManager docman, WindowSetting winset,
            IDocumentDialogService dialog, IDocumentPropertyService props,
            IVoiceDictionaryService dictionary, IPlaybackService playback, IRecordingService recording,
            IActivationService activate, IUpdateChekerService update, IAppDialogService appdiag,
            IWindowService window, AllSetting allSetting)
        {
            this.docman = docman;
            this.winset = winset;
            this.dialog = dialog;
            this.props = props;
            this.playback = playback;
            this.dictionary = dictionary;
            this.recording = recording;
            this.activate = activate;
            this.update = update;
            this.appdiag = appdiag;
            this.window = window;
            this.allSetting = allSetting;


            this.Title = new ReactiveProperty<string>("JukeDoX3 個人向け");

            // Vertical gradient from relative point (0.5,0) to (0.5,1) with stops every quarter.
            // Silver sits at the top, middle and bottom, and GhostWhite at 25% and 75%, giving two
            // light bands across the window height.
            var brush = new LinearGradientBrush(
                new GradientStopCollection(new[]
                {
                    new GradientStop(Colors.Silver, 0),
                    new GradientStop(Colors.GhostWhite, 0.25),
                    new GradientStop(Colors.Silver, 0.5),
                    new GradientStop(Colors.GhostWhite, 0.75),
                    new GradientStop(Colors.Silver, 1),
                }),
                new Point(0.5, 0), new Point(0.5, 1));
            this.Background = new ReactiveProperty<Brush>(brush);


            // ToReactivePropertyAsSynchronized links both ways: setting the property writes the
            // WindowSetting member, and a change notification from WindowSetting updates the
            // property.
            this.WindowsLeft = winset.ToReactivePropertyAsSynchronized(s => s.WindowLeft);
            this.WindowsTop = winset.ToReactivePropertyAsSynchronized(s => s.WindowTop);
            this.WindowsWidth = winset.ToReactivePropertyAsSynchronized(s => s.WindowWidth);
            this.WindowHeight = winset.ToReactivePropertyAsSynchronized(s => s.WindowHeight);
            this.ShowLeft = winset.ToReactivePropertyAsSynchronized(s => s.ShowLeft);
            this.ShowRight = winset.ToReactivePropertyAsSynchronized(s => s.ShowRight);
            this.ShowTag = winset.ToReactivePropertyAsSynchronized(s => s.ShowTag);
            this.ShowPlayer = winset.ToReactivePropertyAsSynchronized(s => s.ShowPlayer);
            // HideTag and HidePlayer are the inverse of their Show counterparts, and they serve as
            // the enable sources for the Expande commands below.
            this.HideTag = ShowTag.Select(b => !b).ToReadOnlyReactiveProperty();
            this.HidePlayer = ShowPlayer.Select(b => !b).ToReadOnlyReactiveProperty();
            this.PlayerPopupEnabled = winset.ObserveProperty(s => s.IsPlayerPupupEnabled).ToReadOnlyReactiveProperty();
            // True only while the player panel is hidden and the popup setting is on. For example,
            // ShowPlayer false with IsPlayerPupupEnabled true gives true, and turning either one
            // the other way gives false.
            this.ShowPlayerPopup = new [] { HidePlayer, PlayerPopupEnabled }.CombineLatestValuesAreAllTrue().ToReadOnlyReactiveProperty();

            // A command made from a bool observable can execute only while that value is true.
            // Expanding is therefore possible only while the panel is hidden, and collapsing only
            // while it is shown.
            this.ExpandeTag = HideTag.ToReactiveCommand();
            this.ExpandeTag.Subscribe(() => { ShowTag.Value = true; });
            this.CollapseTag = ShowTag.ToReactiveCommand();
            this.CollapseTag.Subscribe(() => { ShowTag.Value = false; });
            this.ExpandePlayer = HidePlayer.ToReactiveCommand();
            this.ExpandePlayer.Subscribe(() => { ShowPlayer.Value = true; });
            this.CollapsePlayer = ShowPlayer.ToReactiveCommand();
            this.CollapsePlayer.Subscribe(() => { ShowPlayer.Value = false; });

            this.HidePlayerPopup = new ReactiveCommand();
            // Writes the setting directly rather than a view-model property. PlayerPopupEnabled
            // observes that member, so the change comes back through it and turns ShowPlayerPopup
            // false.
            this.HidePlayerPopup.Subscribe(() => { winset.IsPlayerPupupEnabled = false; });

            this.AlwaysShowMenu = winset.ToReactivePropertyAsSynchronized(s => s.AlwaysShowMenu);
            this.PointerOnMenu = new ReactiveProperty<bool>(false);
            // The menu is visible if either input is true. PointerOnMenu starts false and is not
            // stored in WindowSetting, so only AlwaysShowMenu is persisted.
            this.ShowMenu = new[] { AlwaysShowMenu, PointerOnMenu }.CombineLatest(l => l.Any(b => b)).ToReadOnlyReactiveProperty();

            // Each flag has its own subscription to RepeatMode. If RepeatMode holds any value
            // other than Off or On, both IsNoRepeat and IsAllRepeat read false.
            this.IsNoRepeat = playback.Setting.ObserveProperty(s => s.RepeatMode).Select(s => s == RepeatMode.Off).ToReadOnlyReactiveProperty();
            this.IsAllRepeat = playback.Setting.ObserveProperty(s => s.RepeatMode).Select(s => s == RepeatMode.On).ToReadOnlyReactiveProperty();
            this.IsShuffleEnabled = playback.Setting.ObserveProperty(s => s.IsShufflePlay).ToReadOnlyReactiveProperty();
            this.IsShuffleDisabled = playback.Setting.ObserveProperty(s => s.IsShufflePlay).Select(s => !s).ToReadOnlyReactiveProperty();

            this.OpenFile = new ReactiveCommand();
            // The single chosen path is wrapped in a one-element array because OpenFile takes a
            // collection. The dialog result is passed on with no check here.
            this.OpenFile.Subscribe(() => { docman.OpenFile(new[] { dialog.ShowDocumentFile() }); });
            this.OpenFolder = new ReactiveCommand();
            this.OpenFolder.Subscribe(() => { docman.OpenFolder(dialog.ShowDocumentFolder()); });
            this.CreateNewText = new ReactiveCommand();
            this.CreateNewText.Subscribe(() => { docman.NewFile(); });
            this.PasteText = new ReactiveCommand();
            // The clipboard is read when the command runs, not when it is created.
            this.PasteText.Subscribe(() => { docman.PasteFile(Clipboard.GetText()); });

            this.LoadPlaylist = new ReactiveCommand();
            this.LoadPlaylist.Subscribe(() => { docman.LoadPlaylist(dialog.ShowLoadPlaylistDialog()); });
            this.SavePlaylist = new ReactiveCommand();
            this.SavePlaylist.Subscribe(() => { docman.SavePlaylist(dialog.ShowSaveLoadPlaylistDialog()); });
            this.ShowProperty = new ReactiveCommand();
            this.ShowProperty.Subscribe(() => { props.ShowPropertyDialog(); });
            this.Quite = new ReactiveCommand();
            this.Quite.Subscribe(() => { window.CloseMainWindow(); });
            this.ShowDictionary = new ReactiveCommand();
            this.ShowDictionary.Subscribe(() => { dictionary.ShowManager(); });
            this.ShowDictionaryDirectory = new ReactiveCommand();
            this.ShowDictionaryDirectory.Subscribe(() => { appdiag.ShowDictionaryDirectory(); });
            this.ShowSettingDirectory = new ReactiveCommand();
            this.ShowSettingDirectory.Subscribe(() => { appdiag.ShowSettingDirectory(); });

            this.Play = new ReactiveCommand();
            this.Play.Subscribe(() => { playback.Play(); });
            this.PlayPause = new ReactiveCommand();
            this.PlayPause.Subscribe(() => { OnPlayPause(); });
            this.Stop = new ReactiveCommand();
            this.Stop.Subscribe(() => { playback.Stop(); });
            this.PrevFile = new ReactiveCommand();
            this.PrevFile.Subscribe(() => { playback.PrevFile(); });
            this.NextFile = new ReactiveCommand();
            this.NextFile.Subscribe(() => { playback.NextFile(); });
            this.PrevChapter = new ReactiveCommand();
            this.PrevChapter.Subscribe(() => { playback.PrevChapter(); });
            this.NextChapter = new ReactiveCommand();
            this.NextChapter.Subscribe(() => { playback.NextChapter(); });

            // RecordAuto and RecordFile share the CanFileRecord gate, so both enable and disable
            // together.
            this.RecordAuto = recording.ObserveProperty(r => r.CanFileRecord).ToReactiveCommand();
            this.RecordAuto.Subscribe(() => { recording.RecordAuto(); });
            this.RecordFile = recording.ObserveProperty(r => r.CanFileRecord).ToReactiveCommand();
            this.RecordFile.Subscribe(() => { recording.RecordFiles(); });
            this.RecorodChapter = recording.ObserveProperty(r => r.CanChapterRecord).ToReactiveCommand();
            // The current file and selected chapters are read from DocumentManager at execution
            // time, so they reflect the selection when the command fires.
            this.RecorodChapter.Subscribe(() => { recording.RecordChapter(docman.CurrentFile, docman.GetSelectedSectionChapters()); });
            this.RecordCell = recording.ObserveProperty(r => r.CanCellRecord).ToReactiveCommand();
            this.RecordCell.Subscribe(() => { recording.RecordCells(docman.CurrentFile, docman.GetSelectedTableChapter()); });
            this.RecordDelimiter = recording.ObserveProperty(r => r.CanDelimiterRecord).ToReactiveCommand();
            // Chooses which kind of delimiter recording to run from the current selection; see
            // OnRecordDelimiter.
            this.RecordDelimiter.Subscribe(() => { OnRecordDelimiter(); });

            this.SetNoRepeat = new ReactiveCommand();
            // These setters change playback.Setting. The IsNoRepeat/IsAllRepeat and shuffle flags
            // above observe the same members, so the menu checks follow automatically.
            this.SetNoRepeat.Subscribe(() => { playback.Setting.RepeatMode = RepeatMode.Off; });
            this.SetAllRepeat = new ReactiveCommand();
            this.SetAllRepeat.Subscribe(() => { playback.Setting.RepeatMode = RepeatMode.On; });
            this.SetShuffleDisabled = new ReactiveCommand();
            this.SetShuffleDisabled.Subscribe(() => { playback.Setting.IsShufflePlay = false; });
            this.SetShuffleEnabled = new ReactiveCommand();
            this.SetShuffleEnabled.Subscribe(() => { playback.Setting.IsShufflePlay = true; });

            this.ShowHelp = new ReactiveCommand();
            this.ShowHelp.Subscribe(() => { appdiag.ShowHelp(); });
            // As an AsyncReactiveCommand, it cannot be executed again until the task returned by
            // ShowUpdateCheck completes.
            this.ShowVersionCheck = new AsyncReactiveCommand();
            this.ShowVersionCheck.Subscribe(() => update.ShowUpdateCheck());
            this.ShowWebSite = new ReactiveCommand();
            this.ShowWebSite.Subscribe(() => { appdiag.ShowWebsite(); });
            this.ShowAbout = new ReactiveCommand();
            this.ShowAbout.Subscribe(() => { appdiag.ShowAbout(); });
            // Enabled only while activation has not happened, and disabled as soon as IsActivated
            // turns true.
            this.ShowUserReg = activate.ObserveProperty(a => a.IsActivated).Select(b => !b).ToReactiveCommand();
            this.ShowUserReg.Subscribe(() => { activate.CheckExecutable(); });

            // Async, so a second save request is blocked until the awaited save completes.
            this.SaveCurrentDocument = new AsyncReactiveCommand();
            this.SaveCurrentDocument.Subscribe(this.OnSaveCurrentDocument);
            this.ResetSetting = new ReactiveCommand();
            this.ResetSetting.Subscribe(this.OnResetSetting);
        }

        /// <summary>
        /// Builds the same title and background, a 1366x768 size, all panels shown, repeat off and
        /// shuffle off. WindowsLeft, WindowsTop, PlayerPopupEnabled, ShowPlayerPopup, every command
        /// and every service field stay null, so nothing that runs a command can use this instance.
        /// </summary>
        [Obsolete]
        public MainWindowViewModel()
        {
            this.Title = new ReactiveProperty<string>("JukeDoX3 個人向け");

            var brush = new LinearGradientBrush(
                new GradientStopCollection(new[]
                {
                    new GradientStop(Colors.Silver, 0),
                    new GradientStop(Colors.GhostWhite, 0.25),
                    new GradientStop(Colors.Silver, 0.5),
                    new GradientStop(Colors.GhostWhite, 0.75),
                    new GradientStop(Colors.Silver, 1),
                }),
                new Point(0.5, 0), new Point(0.5, 1));
            this.Background = new ReactiveProperty<Brush>(brush);


            this.WindowsWidth = new ReactiveProperty<int>(1366);
            this.WindowHeight = new ReactiveProperty<int>(768);
            this.ShowLeft = new ReactiveProperty<bool>(true);
            this.ShowRight = new ReactiveProperty<bool>(true);
            this.ShowTag = new ReactiveProperty<bool>(true);
            this.ShowPlayer = new ReactiveProperty<bool>(true);
            this.HideTag = Observable.Return(true).ToReadOnlyReactiveProperty();
            this.HidePlayer = Observable.Return(true).ToReadOnlyReactiveProperty();

            this.AlwaysShowMenu = new ReactiveProperty<bool>(true);
            this.PointerOnMenu = new ReactiveProperty<bool>(true);
            // Both inputs start true here, so ShowMenu is true.
            this.ShowMenu = new[] { AlwaysShowMenu, PointerOnMenu }.CombineLatest(l => l.Any(b => b)).ToReadOnlyReactiveProperty();

            this.IsNoRepeat = Observable.Return(true).ToReadOnlyReactiveProperty();
            this.IsAllRepeat = Observable.Return(false).ToReadOnlyReactiveProperty();
            this.IsShuffleEnabled = Observable.Return(false).ToReadOnlyReactiveProperty();
            this.IsShuffleDisabled = Observable.Return(true).ToReadOnlyReactiveProperty();
        }

        public ReactiveProperty<string> Title { get; }

        public ReactiveProperty<Brush> Background { get; }

        public ReactiveProperty<int> WindowsLeft { get; }
        public ReactiveProperty<int> WindowsTop { get; }
        public ReactiveProperty<int> WindowsWidth { get; }
        public ReactiveProperty<int> WindowHeight { get; }

        public ReactiveProperty<bool> ShowLeft { get; }
        public ReactiveProperty<bool> ShowRight { get; }
        public ReactiveProperty<bool> ShowTag { get; }
        public ReactiveProperty<bool> ShowPlayer { get; }
        public ReadOnlyReactiveProperty<bool> HideTag { get; }
        public ReadOnlyReactiveProperty<bool> HidePlayer { get; }
        public ReadOnlyReactiveProperty<bool> PlayerPopupEnabled { get; }
        public ReadOnlyReactiveProperty<bool> ShowPlayerPopup { get; }

        public ReactiveCommand ExpandeTag { get; }
        public ReactiveCommand CollapseTag { get; }
        public ReactiveCommand ExpandePlayer { get; }
        public ReactiveCommand CollapsePlayer { get; }
        public ReactiveCommand HidePlayerPopup { get; }

        public ReactiveProperty<bool> AlwaysShowMenu { get; }
        public ReactiveProperty<bool> PointerOnMenu { get; }
        public ReadOnlyReactiveProperty<bool> ShowMenu { get; }

        public ReadOnlyReactiveProperty<bool> IsNoRepeat { get; }
        public ReadOnlyReactiveProperty<bool> IsAllRepeat { get; }
        public ReadOnlyReactiveProperty<bool> IsShuffleEnabled { get; }
        public ReadOnlyReactiveProperty<bool> IsShuffleDisabled { get; }

        public ReactiveCommand OpenFile { get; }
        public ReactiveCommand OpenFolder { get; }
        public ReactiveCommand CreateNewText { get; }
        public ReactiveCommand PasteText { get; }

        public ReactiveCommand LoadPlaylist { get; }
        public ReactiveCommand SavePlaylist { get; }

        public ReactiveCommand ShowProperty { get; }

        public ReactiveCommand Quite { get; }

        public ReactiveCommand ShowDictionary { get; }
        public ReactiveCommand ShowDictionaryDirectory { get; }
        public ReactiveCommand ShowSettingDirectory { get; }

        public ReactiveCommand Play { get; }
        public ReactiveCommand PlayPause { get; }
        public ReactiveCommand Stop { get; }
        public ReactiveCommand PrevFile { get; }
        public ReactiveCommand NextFile { get; }
        public ReactiveCommand PrevChapter { get; }
        public ReactiveCommand NextChapter { get; }

        public ReactiveCommand RecordAuto { get; }
        public ReactiveCommand RecordFile { get; }
        public ReactiveCommand RecorodChapter { get; }
        public ReactiveCommand RecordCell { get; }
        public ReactiveCommand RecordDelimiter { get; }

        public ReactiveCommand SetNoRepeat { get; }
        public ReactiveCommand SetAllRepeat { get; }
        public ReactiveCommand SetShuffleEnabled { get; }
        public ReactiveCommand SetShuffleDisabled { get; }

        public ReactiveCommand ShowHelp { get; }
        public AsyncReactiveCommand ShowVersionCheck { get; }
        public ReactiveCommand ShowWebSite { get; }

        public ReactiveCommand ShowAbout { get; }
        public ReactiveCommand ShowUserReg { get; }

        public AsyncReactiveCommand SaveCurrentDocument { get; }
        public ReactiveCommand ResetSetting { get; }


        /// <summary>
        /// Toggles on the current state. Only Playing leads to Pause; any other state, such as
        /// paused or stopped, calls Play.
        /// </summary>
        private void OnPlayPause()
        {
            if (playback.PlaybackState == PlaybackState.Playing)
            {
                playback.Pause();
            }
            else
            {
                playback.Play();
            }
        }

        /// <summary>
        /// Records with delimiters at the granularity of the current selection. With no open file
        /// it does nothing.
        /// </summary>
        private void OnRecordDelimiter()
        {
            var file = docman.CurrentFile;
            if (file == null)
            {
                return;
            }

            var chapter = docman.CurrentChapter;
            // A null chapter or the document's dummy root means no real chapter is selected, so
            // the whole file is recorded.
            if (chapter == null || chapter == file.Document.DummyRootChapter)
            {
                recording.RecordFileWithDelimiter(file);
            }
            else
            {
                // A table chapter records its cells, taking the table from GetSelectedTableChapter
                // rather than the chapter value read above. Any other chapter is recorded on its
                // own.
                if (chapter.IsTableChapter)
                {
                    recording.RecordCellsWithDelimiter(docman.CurrentFile, docman.GetSelectedTableChapter());
                }
                else
                {
                    recording.RecordChapterWithDelimiter(docman.CurrentFile, chapter);
                }
            }
        }

        /// <summary>
        /// ToArray copies the sequence at call time, so the caller gets a fixed snapshot that later
        /// document changes do not alter.
        /// </summary>
        public FileList.DocumentFile[] GetTempFile()
        {
            return docman.GetTempFiles().ToArray();
        }

        /// <summary>
        /// Same snapshot behaviour as GetTempFile, applied to the files DocumentManager reports as
        /// dirty.
        /// </summary>
        public FileList.DocumentFile[] GetDirtyFile()
        {
            return docman.GetDirtyFiles().ToArray();
        }


        /// <summary>
        /// The save is awaited, so the SaveCurrentDocument command stays busy until SaveDocument
        /// finishes.
        /// </summary>
        private async Task OnSaveCurrentDocument()
        {
            await docman.SaveDocument(docman.CurrentFile);
        }

        private void OnResetSetting()
        {
            // Asks for confirmation with OK and Cancel buttons. Only OK resets everything through
            // AllSetting.Reset; Cancel or closing the box leaves the settings unchanged.
            if (MessageBox.Show("すべての設定を初期状態に戻します。\r\nよろしいですか？", @"設定初期化確認", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                allSetting.Reset();
            }
        }
    }
}
