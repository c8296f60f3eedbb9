namespace Cydevex.JukeDoX.Dialog
{
    /// <summary>
    /// Opens the help, the website, the about box, and the dictionary and settings folders.
    /// </summary>
    public interface IAppDialogService
    {
        void ShowHelp();
        void ShowWebsite();
        void ShowAbout();
        void ShowDictionaryDirectory();
        void ShowSettingDirectory();
    }
}
