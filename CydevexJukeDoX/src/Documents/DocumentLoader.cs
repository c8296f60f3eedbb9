/*
 * Reads a document file in the background into a DocumentData and registers any ruby found on the
 * way. Progress shows on the DocumentFile's IsLoading, HasLoadingError, HasLoadingInfo and Info
 * properties. Every failure, a missing reader included, ends as a notification and a false result
 * rather than an exception. The loader disposes its reader along with itself.
 */
namespace Cydevex.JukeDoX.Documents
{
	using Cydevex.JukeDoX.Documents.Reader;
	using Cydevex.JukeDoX.FileList;
	using Cydevex.JukeDoX.Playback;
	using Cydevex.JukeDoX.WindowManaging;
	using System;
	using System.Threading.Tasks;

	/// <summary>
	/// Loads one file into its DocumentData, keeping the file's loading state and reporting
	/// problems through the notifier.
	/// </summary>
	public class DocumentLoader : IDisposable
	{
		private readonly DocumentFile file;
		private readonly IDocumentReader reader;
		private readonly IDocumentNotifier notify;
		private readonly IAutoRubySaver rubySaver;
		private readonly ITableSetting tableSetting;

		public DocumentLoader(DocumentFile file, IDocumentReader reader, IDocumentNotifier notify, IAutoRubySaver rubySaver, ITableSetting tableSetting)
		{
			this.file = file;
			this.reader = reader;
			this.notify = notify;
			this.rubySaver = rubySaver;
			this.tableSetting = tableSetting;
		}

		/// <summary>
		/// False when there is no reader or the file cannot be read.
		/// </summary>
		public async Task<bool> Load()
		{
			// The status is cleared first, so a retry does not show the previous load's error or
			// message.
			this.file.IsLoading = true;
			this.file.HasLoadingError = false;
			this.file.HasLoadingInfo = false;
			this.file.Info = null;
			try
			{
				if (this.reader == null)
				{
					throw new NotSupportedException("対応していない形式です。");
				}

				// The path is read on the calling thread, so the worker touches only this local
				// string and the reader.
				var path = this.file.FilePath;
				var result = await Task.Run(() => this.reader.Read(path));
				var count = this.rubySaver.Register(result.ChapterTree, result.Rubies);
				if (count > 0)
				{
					var info = $"ルビ{count}語を辞書に登録しました。";
					this.file.HasLoadingInfo = true;
					this.file.Info = info;
					this.notify.Notify($"{this.file.FileName}: {info}", Notification.NotificationType.Info);
				}

				// Document is replaced only after the read and the ruby registration succeed; a
				// failed load keeps the file's earlier Document.
				this.file.Document = new DocumentData(result.ChapterTree, result.Properties, this.tableSetting);
				return true;
			}
			catch (Exception e)
			{
				this.file.HasLoadingError = true;
				this.file.Info = e.Message;
				this.notify.Notify($"{this.file.FileName}を読み込めませんでした。{e.Message}", Notification.NotificationType.Error);
				return false;
			}
			finally
			{
				this.file.IsLoading = false;
			}
		}

		public void Dispose()
		{
			(this.reader as IDisposable)?.Dispose();
		}
	}
}
