/*
 * Read-only paths for the speech engine: its DLL, system and user dictionary folders, and language
 * and user dictionary files.
 */
namespace Cydevex.Voices.FineSpeech
{
    public interface IFSInitInfo
    {
        string FSDllPath { get; }
        string FSSystemDictionaryFolder { get; }
        string FSUserDictionaryFolder { get; }
        string FSLangDictionaryFile { get; }
        string FSUserDictionaryFile { get; }
    }
}
