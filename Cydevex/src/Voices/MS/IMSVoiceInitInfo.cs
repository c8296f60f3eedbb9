/*
 * Read-only dictionary folder, prefix and extension, plus the MSSPEnabled flag.
 */
namespace Cydevex.Voices.MS
{
    public interface IMSVoiceInitInfo
    {
        string DictFolder { get; }
        string DictPrefix { get; }
        string DictExtension { get; }
        bool MSSPEnabled { get; }
    }
}
