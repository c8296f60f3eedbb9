/*
 * Read-only strings: a mute path and extension, and an export description and extension.
 */
namespace Cydevex.JukeDoX.Voices
{
    public interface IVoiceInitInfo
    {
        string MutePath { get; }
        string MuteExtension { get; }
        string ExportDescription { get; }
        string ExportExtension { get; }
    }
}
