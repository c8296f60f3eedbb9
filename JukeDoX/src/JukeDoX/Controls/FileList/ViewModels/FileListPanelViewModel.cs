/*
 * Backs the file list panel by exposing the DocumentManager's file list and current file and
 * turning each panel action into a command. Each command calls the manager or one of the playback,
 * recording, e-book export or property services. Move and delete act on the checked files
 * (IsSelected). Play, reload, save, open-folder, property and DAISY commands act on one file:
 * either the manager's current file or TargetFile. Choosing a file through SelectedFile makes it
 * the manager's current file, which comes back through CurrentFile. The constructor builds
 * observables that enable commands only while the list is non-empty, a file is checked, a current
 * file exists or TargetFile is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.EBookOut;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Recording;

namespace Cydevex.JukeDoX.Controls.FileList.ViewModels
{
	internal class FileListPanelViewModel
	{
		#region コンストラクタ

		public FileListPanelViewModel(
			DocumentManager docman,
			IPlaybackService playback,
			IRecordingService rec,
			IEBookOutDialogService ebook,
			IDocumentPropertyService props
		)
		{
			this.docman = docman;
			this.playback = playback;
			this.rec = rec;
			this.ebook = ebook;
			this.props = props;

			FileList = docman.FileList;




			// Follows the manager's change notifications; it is read-only, so the view changes the
			// current file only through SelectedFile.
			CurrentFile = docman.ObserveProperty(dm => dm.CurrentFile)
				.ToReadOnlyReactiveProperty();


			var setting = playback.Setting;
			// Two-way: toggling writes IsShufflePlay into the playback setting, and setting
			// changes update the toggle.
			IsShuffle = setting.ToReactivePropertyAsSynchronized(s => s.IsShufflePlay);

			// The two-state toggle maps RepeatMode.On to true and everything else to false;
			// writing back gives only On or Off.
			Repeat = setting.ToReactivePropertyAsSynchronized(
				s => s.RepeatMode,
				r => Convert(r),
				b => ConvertBack(b)
			);
			// Starts empty, so every command ending in Target stays disabled until a file is put
			// here.
			TargetFile = new ReactiveProperty<DocumentFile>();

			CheckFile = new ReactiveCommand<DocumentFile>();
			CheckFile.Subscribe(d => OnCheckFile(d));

			SelectedFile = new ReactiveProperty<DocumentFile>();
			// DistinctUntilChanged skips SetCurrentFile when the same file is set again.
			SelectedFile
				.DistinctUntilChanged()
				.Subscribe(f => OnSelectFile(f));

			// Enabled only while the list holds at least one file; the Count notification keeps
			// this current as files are added or removed.
			Reflesh =
				FileList.ObserveProperty(c => c.Count)
					.Select(c => c > 0)
					.ToReactiveCommand();
			Reflesh.Subscribe(docman.ReloadAll);



			// True while any file in the list is checked, looked up again on each check change and
			// on each change of the list, as removing a checked file changes no check.
			var selected = FileList.ObserveElementProperty(e => e.IsSelected)
							.Select(_ => FileList.Any(f => f.IsSelected))
							.Merge(FileList.CollectionChangedAsObservable().Select(_ => FileList.Any(f => f.IsSelected)));

			// Gates the commands that act on the manager's current file.
			var currentFileSelected = docman.ObserveProperty(d => d.CurrentFile)
										.Select(f => f != null);

			var targetFileSelected = TargetFile
										.Select(f => f != null);

			MoveTop = new ReactiveCommand();
			// SelectedFiles is a lazy query, so it reads the checks at the moment the command
			// runs.
			MoveTop.Subscribe(() => OnMoveTop(SelectedFiles));

			MoveUp = new ReactiveCommand();
			MoveUp.Subscribe(() => OnMoveUp(SelectedFiles));

			MoveDown = new ReactiveCommand();
			MoveDown.Subscribe(() => OnMoveDown(SelectedFiles));

			MoveBottom = new ReactiveCommand();
			MoveBottom.Subscribe(() => OnMoveBottom(SelectedFiles));

			// As an async command it reports itself non-executable while a save is running.
			Save = new AsyncReactiveCommand();
			Save.Subscribe(() => docman.SaveDocument(docman.CurrentFile));

			PlayFile = currentFileSelected.ToReactiveCommand();
			PlayFile.Subscribe(() => OnPlayFile(docman.CurrentFile));

			// Enabled only while at least one file is checked.
			RecordFile = selected.ToReactiveCommand();
			RecordFile.Subscribe(OnRecordFile);

			Paste = new ReactiveCommand();
			Paste.Subscribe(() => OnPaste());

			Reload = currentFileSelected.ToAsyncReactiveCommand();
			Reload.Subscribe(() => OnReload(docman.CurrentFile));

			Openfolder = currentFileSelected.ToReactiveCommand();
			Openfolder.Subscribe(() => OnOpenFolder(docman.CurrentFile));

			// Shares the gate with RecordFile: at least one file must be checked.
			Delete = selected.ToReactiveCommand();
			Delete.Subscribe(() => OnDelete(SelectedFiles));

			ShowProperty = currentFileSelected.ToReactiveCommand();
			ShowProperty.Subscribe(() => OnShowProperty(docman.CurrentFile));

			SaveAsDaisy = currentFileSelected.ToReactiveCommand();
			SaveAsDaisy.Subscribe(() => OnSaveAsDaisy(docman.CurrentFile));

			// TargetFile に対するコマンド ↓

			PlayFileTarget = targetFileSelected.ToReactiveCommand();
			PlayFileTarget.Subscribe(() => OnPlayFile(TargetFile.Value));

			ReloadTarget = targetFileSelected.ToAsyncReactiveCommand();
			ReloadTarget.Subscribe(() => OnReload(TargetFile.Value));

			SaveTarget = targetFileSelected.ToAsyncReactiveCommand();
			SaveTarget.Subscribe(() => docman.SaveDocument(TargetFile.Value));

			OpenFolderTarget = targetFileSelected.ToReactiveCommand();
			OpenFolderTarget.Subscribe(() => OnOpenFolder(TargetFile.Value));

			ShowPropertyTarget = targetFileSelected.ToReactiveCommand();
			ShowPropertyTarget.Subscribe(() => OnShowProperty(TargetFile.Value));

			SaveAsDaisyTarget = targetFileSelected.ToReactiveCommand();
			SaveAsDaisyTarget.Subscribe(() => OnSaveAsDaisy(TargetFile.Value));

			// Receives a dropped path array, such as the one FileDropBehavior passes to its
			// command.
			FileDrop = new ReactiveCommand<string[]>();
			FileDrop.Subscribe(f => OnFileDrop(f));


			SelectAll = new ReactiveCommand();
			SelectAll.Subscribe(() => OnSelectAll());
		}

		#endregion

		#region デザイナ用

		/// <summary>
		/// Fills four sample files for the designer only; the manager, services and commands stay
		/// null here.
		/// </summary>
		[Obsolete("デザイナ用")]
		public FileListPanelViewModel()
		{
			FileList = new DocumentFileCollection();
			FileList.Add(new DocumentFile(@"c:\path\to\file.docx"));
			FileList.Add(new DocumentFile(@"c:\path\to\file.xlsx"));
			FileList.Add(new DocumentFile(@"c:\path\to\file.pptx"));
			FileList.Add(new DocumentFile(@"c:\path\to\file.pdf"));
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// ファイルリスト
		/// </summary>
		public DocumentFileCollection FileList { get; }


		public ReadOnlyReactiveProperty<DocumentFile> CurrentFile { get; }
		public ReactiveProperty<DocumentFile> SelectedFile { get; }
		public ReactiveProperty<bool> IsShuffle { get; }
		public ReactiveProperty<bool> Repeat { get; }

		public ReactiveProperty<DocumentFile> TargetFile { get; }



		public ReactiveCommand<DocumentFile> CheckFile { get; }


		public ReactiveCommand Reflesh { get; }

		public ReactiveCommand MoveTop { get; }
		public ReactiveCommand MoveUp { get; }
		public ReactiveCommand MoveDown { get; }
		public ReactiveCommand MoveBottom { get; }
		public AsyncReactiveCommand Save { get; }

		public ReactiveCommand PlayFile { get; }
		public ReactiveCommand RecordFile { get; }
		public ReactiveCommand Paste { get; }

		public AsyncReactiveCommand Reload { get; }
		public ReactiveCommand Openfolder { get; }
		public ReactiveCommand Delete { get; }
		public ReactiveCommand ShowProperty { get; }
		public ReactiveCommand SaveAsDaisy { get; }
		public ReactiveCommand SelectAll { get; }

		public ReactiveCommand PlayFileTarget { get; }
		public AsyncReactiveCommand ReloadTarget { get; }
		public AsyncReactiveCommand SaveTarget { get; }
		public ReactiveCommand OpenFolderTarget { get; }
		public ReactiveCommand ShowPropertyTarget { get; }
		public ReactiveCommand SaveAsDaisyTarget { get; }



		public ReactiveCommand<string[]> FileDrop { get; }


		#endregion

		#region プロパティ内プロパティ

		/// <summary>
		/// Deferred query: each enumeration rereads IsSelected, so the move methods copy it with
		/// ToArray before reordering the list they read from.
		/// </summary>
		private IEnumerable<DocumentFile> SelectedFiles
		{
			get
			{
				return from f in FileList where f.IsSelected select f;
			}
		}

		#endregion

		#region プライベート メソッド

		/// <summary>
		/// Only RepeatMode.On maps to true, so ConvertBack can write back only On or Off.
		/// </summary>
		private bool Convert(RepeatMode r)
		{
			return (r == RepeatMode.On);
		}

		private RepeatMode ConvertBack(bool b)
		{
			return (b) ? RepeatMode.On : RepeatMode.Off;
		}

		private void OnSelectFile(DocumentFile f)
		{
			docman.SetCurrentFile(f);
		}

		/// <summary>
		/// ファイルリストでファイルにチェックされたの沙汰
		/// </summary>
		/// <param name="file"></param>
		private void OnCheckFile(DocumentFile file)
		{
			// A null parameter, as when the command runs with no file, does nothing.
			if (file == null) return;

			if (file.IsSelected == false)
			{
				// An unchecked file becomes checked only if no file is checked yet. For example,
				// with none checked it turns true; with one other file checked it stays false. An
				// already checked file is left as is.
				file.IsSelected = docman.FileList.Count((f) => f.IsSelected) < 1;
			}
		}

		/// <summary>
		/// 先頭に移動
		/// </summary>
		/// <param name="files"></param>
		private void OnMoveTop(IEnumerable<DocumentFile> files)
		{
			// Reversed so that, if each call places a file first, the last one placed is the first
			// checked file. With A B C D and B, D checked, D goes first and then B, giving B D A C
			// with B still before D.
			foreach (var f in files.Reverse().ToArray())
			{
				FileList.MoveTop(f);
			}
		}
		/// <summary>
		/// 上に移動
		/// </summary>
		/// <param name="files"></param>
		private void OnMoveUp(IEnumerable<DocumentFile> files)
		{
			// Moved from the top down so adjacent checked files move as a block. In A B C with B
			// and C checked, B moves and then C, giving B C A. The reverse order would give A B C.
			foreach (var f in files.ToArray())
			{
				FileList.MoveUp(f);
			}
		}

		/// <summary>
		/// 下に移動
		/// </summary>
		/// <param name="files"></param>
		private void OnMoveDown(IEnumerable<DocumentFile> files)
		{
			// Moved from the bottom up for the same reason as OnMoveUp, mirrored.
			foreach (var f in files.Reverse().ToArray())
			{
				FileList.MoveDown(f);
			}
		}

		/// <summary>
		/// 一番下に移動
		/// </summary>
		/// <param name="files"></param>
		private void OnMoveBottom(IEnumerable<DocumentFile> files)
		{
			// Moved in list order so the first checked file is placed at the end first and the
			// others follow it in order.
			foreach (var f in files.ToArray())
			{
				FileList.MoveBottom(f);
			}
		}

		/// <summary>
		/// ファイルの再生
		/// </summary>
		/// <param name="file"></param>
		private void OnPlayFile(DocumentFile file)
		{
			playback.PlayFile(file);
		}

		private void OnRecordFile()
		{
			rec.RecordFiles();
		}

		private async Task OnPaste()
		{
			// The clipboard's text is passed to the manager as is.
			await docman.PasteFile(Clipboard.GetText());
		}



		private async Task OnReload(DocumentFile file)
		{

			await docman.ReLoad(file);
		}

		/// <summary>
		/// エクスプローラでファイルのある場所を開く
		/// </summary>
		/// <param name="file"></param>
		private void OnOpenFolder(DocumentFile file)
		{
			// The /select switch opens the folder with the file highlighted; the quotes keep a
			// path with spaces as one argument.
			System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + file.FilePath + "\"");
		}

		/// <summary>
		/// もうどきゅめんと消し去る
		/// </summary>
		/// <param name="files"></param>
		private void OnDelete(IEnumerable<DocumentFile> files)
		{
			// A snapshot is passed so that closing, which can change FileList, does not alter the
			// sequence being read.
			docman.CloseFile(files.ToArray());
		}

		/// <summary>
		/// プロパティ
		/// </summary>
		/// <param name="file"></param>
		private void OnShowProperty(DocumentFile file)
		{
			props.ShowPropertyDialog(file);
		}

		private void OnSaveAsDaisy(DocumentFile file)
		{
			ebook.ShowDialog(file);
		}

		/// <summary>
		/// すべて選択
		/// </summary>
		private void OnSelectAll()
		{
			foreach (var f in FileList)
			{
				// Each check change feeds the any-checked observable, which enables Delete and
				// RecordFile.
				f.IsSelected = true;
			}
		}

		private async Task OnFileDrop(string[] files)
		{
			// Paths are split into existing files and existing folders; paths that are neither are
			// ignored.
			var filePaths = files.Where((path) => System.IO.File.Exists(path)).ToArray();
			var dir = files.Where((path) => System.IO.Directory.Exists(path)).ToArray();

			// All files open in one call, then each folder is opened in turn, awaiting one before
			// the next.
			await docman.OpenFile(filePaths);

			foreach (var d in dir)
			{
				await docman.OpenFolder(d);
			}
		}

		#endregion

		#region プライベートフィールド

		/// <summary>
		/// ドキュメントマンマネージャー
		/// </summary>
		private readonly DocumentManager docman;

		/// <summary>
		/// Set only by the main constructor; the designer constructor leaves them null.
		/// </summary>
		private readonly IPlaybackService playback;
		private readonly IRecordingService rec;
		private readonly IEBookOutDialogService ebook;
		private readonly IDocumentPropertyService props;

		#endregion


	}



}
