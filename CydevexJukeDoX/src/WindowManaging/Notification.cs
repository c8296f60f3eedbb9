/*
 * Holds one read-only notification: its trimmed text, its kind (Info or Error), and the local time
 * the instance was created.
 */
using System;

namespace Cydevex.JukeDoX.WindowManaging
{
    public class Notification
    {
        public Notification(string text, NotificationType type)
        {
            // A null text throws here, because Trim is called on it directly.
            Text = text.Trim();
            Type = type;
        }

        public DateTime DateTime { get; } = DateTime.Now;
        public string Text { get; }
        public NotificationType Type { get; }

        public override string ToString()
        {
            return Text;
        }


        public enum NotificationType
        {
            Info,
            Error
        }
    }
}
