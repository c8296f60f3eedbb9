namespace Cydevex.JukeDoX
{
    /// <summary>
    /// The application's working folders, each an absolute path that exists.
    /// </summary>
    public interface IAppFolderService
    {
        string ExeFolder { get; }

        string UserRomingFolder { get; }

        /// <summary>
        /// Files under this folder are deleted when the application exits.
        /// </summary>
        string TempFolder { get; }
    }
}
