namespace Cydevex.JukeDoX.Documents
{
	using Cydevex.JukeDoX.WindowManaging;
	using System;

	public class DocumentNotifier : IDocumentNotifier
	{
		/// <summary>
		/// Subscribers bind this event by its name.
		/// </summary>
		public event EventHandler<Notification> Notified;

		public void Notify(string text, Notification.NotificationType type)
		{
			this.Notified?.Invoke(this, new Notification(text, type));
		}
	}
}
