/*
 * Exposes a Notified event that delivers Notification objects to subscribers.
 */
using System;

namespace Cydevex.JukeDoX.WindowManaging
{
    public interface INotificator
    {
        event EventHandler<Notification> Notified;
    }
}
