namespace Cydevex.JukeDoX.Documents
{
	using Cydevex.JukeDoX.WindowManaging;

	/// <summary>
	/// Reports what happens while documents load.
	/// </summary>
	public interface IDocumentNotifier : INotificator
	{
		void Notify(string text, Notification.NotificationType type);
	}
}
