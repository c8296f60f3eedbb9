using System.ComponentModel;

namespace Cydevex.JukeDoX.Activation
{
    /// <summary>
    /// Licence check and user registration.
    /// </summary>
    public interface IActivationService : INotifyPropertyChanged
    {
        /// <summary>True once registered.</summary>
        bool IsActivated { get; }

        /// <summary>
        /// Shows the registration window and tells whether the application may run: true within the
        /// trial even when not registered.
        /// </summary>
        bool CheckExecutable();
    }
}
