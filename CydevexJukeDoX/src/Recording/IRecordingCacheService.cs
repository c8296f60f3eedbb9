/*
 * Writes a byte array of wave data to the cache and returns a string.
 */
namespace Cydevex.JukeDoX.Recording
{
    public interface IRecordingCacheService
    {
        string WriteCache(byte[] wave);
    }
}
