using System.ComponentModel;

namespace Cydevex.Voices
{
    /// <summary>
    /// An engine's setting; the screens bind to it through its change notifications.
    /// </summary>
    public interface IVoiceSetting : INotifyPropertyChanged
    {
    }
}
