/*
 * Opens the recording-related modal dialogs and turns each outcome into a return value; the file,
 * folder and file-list dialogs return null when cancelled or empty. The save-file and folder
 * pickers are Windows API Code Pack common dialogs parented to whichever window is active. The
 * four WPF dialogs are owned by the main window and each gets a newly built view model. SelectFile
 * and SelectFolder are passed to those view models as delegates, so browsing from inside a dialog
 * reuses the same pickers. The folder picker is built once and reused, while a save dialog is
 * built per call and disposed after it closes.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using Cydevex.Audio;
using Cydevex.JukeDoX.Recording;
using Cydevex.JukeDoX.Views;
using Cydevex.JukeDoX.ViewModels;
using System.Linq;
using System.Windows;
using System.IO;
using System.ComponentModel.DataAnnotations;
using Cydevex.JukeDoX.Dialog.Recording.ViewModels;
using Cydevex.JukeDoX.Dialog.Recording.Views;

namespace Cydevex.JukeDoX.Dialog.Recording
{
    /// <summary>
    /// 録音関連のモーダルダイアログの起動や結果のハンドリングを行うクラス。
    /// </summary>
    public class RecordingDialogService : IRecordingDialogService
    {
        /// <summary>
        /// Only its Setting.Codec is read, to build the save dialog's file filter and default
        /// extension.
        /// </summary>
        private readonly VoiceEncoder encoder;
        /// <summary>
        /// Passed through unchanged to SelectFilesDialogViewModel; nothing else here reads it.
        /// </summary>
        private readonly IRecordingSetting recset;
        /// <summary>
        /// Built once in the constructor and shared by every SelectFolder call, including calls
        /// made from the view models through the delegate.
        /// </summary>
        private readonly CommonOpenFileDialog folderDialog;

        public RecordingDialogService(VoiceEncoder encoder, IRecordingSetting recset)
        {
            this.encoder = encoder;
            this.recset = recset;
            this.folderDialog = InitFolderDialog();
        }

        private CommonSaveFileDialog InitFileDialog()
        {
            return new CommonSaveFileDialog("録音ファイル選択");
        }

        private CommonOpenFileDialog InitFolderDialog()
        {
            return new CommonOpenFileDialog("録音ファイル保存フォルダ選択") { IsFolderPicker = true };
        }

        /// <summary>
        /// 現在アクティブなウィンドウを取得します。
        /// </summary>
        /// <returns></returns>
        private static Window FindActiveWindow()
        {
            // SingleOrDefault returns null when no window is active and throws
            // InvalidOperationException if more than one window reports IsActive.
            return Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive);
        }

        /// <summary>
        /// 録音ファイルを選択するダイアログを開く。
        /// </summary>
        /// <param name="defFileName">提案ファイル名</param>
        /// <returns></returns>
        public string SelectFile(string defFileName)
        {
            var w = FindActiveWindow();
            using (var fd = InitFileDialog())
            {
                // The suggested path is split so the dialog opens in its folder with its name
                // filled in, e.g. "C:\rec\ch1.mp3" gives InitialDirectory "C:\rec" and
                // DefaultFileName "ch1.mp3".
                fd.DefaultFileName = Path.GetFileName(defFileName);
                fd.InitialDirectory = Path.GetDirectoryName(defFileName);
                // The only filter offered is the encoder's current codec, so the user can pick
                // just that file type.
                fd.Filters.Add(new CommonFileDialogFilter(encoder.Setting.Codec.GetName() + " ファイル", encoder.Setting.Codec.GetExtension()));
                fd.DefaultExtension = encoder.Setting.Codec.GetExtension();
                // Shown modal to the active window found above rather than to the main window.
                var result = fd.ShowDialog(w);
                if (result == CommonFileDialogResult.Ok)
                {
                    return fd.FileName;
                }
                else return null;
            }
        }

        /// <summary>
        /// 録音ファイルの保存場所のフォルダを選択するダイアログを開く。
        /// </summary>
        /// <param name="defFolder">提案フォルダ</param>
        /// <returns></returns>
        public string SelectFolder(string defFolder)
        {
            var w = FindActiveWindow();
            // Reset on every call, so each call starts from the caller's suggested folder.
            this.folderDialog.InitialDirectory = defFolder;
            var result = folderDialog.ShowDialog(w);
            if (result == CommonFileDialogResult.Ok)
            {
                return folderDialog.FileName;
            }
            else return null;
        }

        /// <summary>
        /// 選択した複数のファイルを録音するダイアログを開く。
        /// </summary>
        /// <param name="files">録音対象ファイルの録音情報取得オブジェクト。</param>
        /// <returns></returns>
        public RecordingFile[] SelectFiles(DefaultSavePath[] files)
        {
            // Owned by the main window, unlike the pickers, which use the active window.
            var dlg = new SelectFilesDialog()
            {
                Owner = Application.Current.MainWindow,
                ViewModel = new SelectFilesDialogViewModel(files, this.SelectFile, this.SelectFolder, this.recset),
            };
            dlg.ShowDialog();
            var result = dlg.GetResult();
            // An empty selection is reported the same as a cancel, so callers only see null or a
            // non-empty array.
            if (result != null && result.Any())
            {
                return result;
            }
            else return null;
        }

        /// <summary>
        /// 話者データを別ファイルに録音するための設定を行うダイアログを開く。
        /// </summary>
        /// <param name="def"></param>
        /// <returns></returns>
        public RecordingDelimiter SelectDelimiter(DefaultSavePath def)
        {
            var dlg = new SelectDelimiterDialog()
            {
                Owner = Application.Current.MainWindow,
                ViewModel = new SelectDelimiterDialogViewModel(def, this.SelectFolder),
            };
            dlg.ShowDialog();
            // The dialog hands back null unless it was closed through its OK path.
            return dlg.GetResult();
        }

        /// <summary>
        /// 表形式データから、任意のセルを録音するための設定を行うダイアログを開く。
        /// </summary>
        /// <param name="def"></param>
        /// <returns></returns>
        public RecordingCell SelectCell(DefaultSavePath def)
        {
            var dlg = new SelectCellDialog()
            {
                Owner = Application.Current.MainWindow,
                ViewModel = new SelectCellDialogViewModel(def, this.SelectFolder),
            };
            dlg.ShowDialog();
            return dlg.GetResult();
        }

        /// <summary>
        /// 表形式データから、任意のセルと話者データを録音するための設定を行うダイアログを開く。
        /// </summary>
        /// <param name="def"></param>
        /// <returns></returns>
        public RecordingCellAndDelimiter SelectCellAndDelimiter(DefaultSavePath def)
        {
            var dlg = new SelectCellDelimiterDialog()
            {
                Owner = Application.Current.MainWindow,
                ViewModel = new SelectCellDelimiterDialogViewModel(def, this.SelectFolder),
            };
            dlg.ShowDialog();
            return dlg.GetResult();
        }

        /// <summary>
        /// 各種録音処理の進捗状況を表示するダイアログを開く。
        /// </summary>
        /// <param name="recorder">録音処理オブジェクト。</param>
        /// <returns></returns>
        public bool OpenProgress(IRecorder recorder)
        {
            var dlg = new RecordingProgressDialog()
            {
                Owner = Application.Current.MainWindow,
                ViewModel = new RecordingProgressDialogViewModel(recorder),
            };
            dlg.ShowDialog();
            // The window cannot close until the view model's CanClose is true, which only its
            // error and completion handlers set, so Result is final here: true after completion,
            // false after an error or stop.
            return dlg.ViewModel.Result;
        }
    }
}
