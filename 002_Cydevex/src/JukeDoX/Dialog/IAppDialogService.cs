namespace Cydevex.JukeDoX.Dialog
{
    /// <summary>
    /// ヘルプ、Webサイト、バージョン情報、辞書と設定のフォルダを開く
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
