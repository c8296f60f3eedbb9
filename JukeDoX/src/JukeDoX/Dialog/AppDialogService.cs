/*
 * Carries out the application's help and information actions. It opens the help PDF from the
 * executable folder, a fixed product web page, the about dialog, and the dictionary and settings
 * folders in the shell. Actions on a file or folder check that it exists first.
 */
using Cydevex.JukeDoX.Views;
using System.Configuration;
using System.IO;
using System.Windows;

namespace Cydevex.JukeDoX.Dialog
{
    public class AppDialogService : IAppDialogService
    {
        private readonly IAppFolderService appFolder;

        public AppDialogService(IAppFolderService appFolder)
        {
            this.appFolder = appFolder;
        }

        public void ShowHelp()
        {
            var helpFileName = "JukeDoX3.pdf";
            var help = Path.Combine(appFolder.ExeFolder, helpFileName);
            // A missing help file is ignored without a message. Process.Start with a file path
            // opens the file in its associated viewer.
            if (File.Exists(help))
            {
                System.Diagnostics.Process.Start(help);
            }
        }
        public void ShowWebsite()
        {
            var sfSite = @"http://www.vendor.example/product_pp/";
            System.Diagnostics.Process.Start(sfSite);
        }
        public void ShowAbout()
        {
            var dlg = new AboutDialog();
            dlg.ShowDialog();
        }

        public void ShowDictionaryDirectory()
        {
            // The dictionary folder is the user roaming folder supplied by IAppFolderService;
            // opening it in the shell happens only when it already exists.
            var folderpath = appFolder.UserRomingFolder;
            if (Directory.Exists(folderpath))
            {
                System.Diagnostics.Process.Start(folderpath);
                return;
            }

            MessageBox.Show("辞書フォルダはまだ作成されていません。");
        }

        public void ShowSettingDirectory()
        {
            // Uses the folder of this executable's per-user user.config path. That folder may not
            // exist until settings are first saved, which is why it is checked before opening.
            var folderpath = Path.GetDirectoryName(
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath
                );

            if (Directory.Exists(folderpath))
            {
                System.Diagnostics.Process.Start(folderpath);
                return;
            }

            MessageBox.Show("設定フォルダはまだ作成されていません。");
        }
    }
}
