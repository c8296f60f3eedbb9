using System;
using System.Linq;
using System.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;
using Cydevex.JukeDoX.AppInfo;
using Cydevex.JukeDoX.Controls.ViewModels;
using Cydevex.JukeDoX.Controls.Views;
using Cydevex.JukeDoX.EBookOut.DAISY;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Voices;

namespace Cydevex.JukeDoX.EBookOut
{
    /// <summary>
    /// DAISY出力のダイアログを開くクラス。
    /// </summary>
    class EBookOutDialogService : IEBookOutDialogService
    {
        private readonly Func<IDaisyWriter> createWriter;
        private readonly IVoiceService voice;
        private readonly IAppInfoService appInfo;
        private readonly CommonOpenFileDialog folderDialog = new CommonOpenFileDialog("DAISY保存フォルダ選択") { IsFolderPicker = true };

        public EBookOutDialogService(Func<IDaisyWriter> createWriter, IVoiceService voice, IAppInfoService appInfo)
        {
            this.createWriter = createWriter;
            this.voice = voice;
            this.appInfo = appInfo;
        }

        public string DefaultOutFolder => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        public void ShowDialog(DocumentFile file)
        {
            // ViewModelがライターの進捗に購読するので、開くたびに新しいライターを渡す
            var dlg = new DaisyOutDialog
            {
                Owner = Application.Current.MainWindow,
                ViewModel = new DaisyOutDialogViewModel(file, createWriter(), this, voice, appInfo),
            };
            dlg.ShowDialog();
        }

        public string Select(string folder)
        {
            var owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive);
            folderDialog.InitialDirectory = folder;
            if (folderDialog.ShowDialog(owner) == CommonFileDialogResult.Ok)
            {
                return folderDialog.FileName;
            }
            return null;
        }
    }
}
