/*
 * Enumerates the possible import handling choices; the negative values cover the AllEqual and
 * Invalid cases.
 */
namespace Cydevex.Voices.GUI.Model
{
    public enum ImportTask
    {
        AllEqual = -2,
        Invalid = -1,
        SaveOtherName = 0,
        Keep = 1,
        Overwrite = 2
    }
}
