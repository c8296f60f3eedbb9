/*
 * Reads a playlist file into PlaylistData, and an index for a path.
 */
namespace Cydevex.JukeDoX.FileList
{
    public interface IFileListReader
    {
        PlaylistData GetItems(string playlistFile);

        int GetLastIndex(string path);
    }
}
