/*
 * Queries a fixed update endpoint and compares the reported latest version with the running one.
 * It then tells the user the outcome, either with a message box or by opening the update address.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using Cydevex.JukeDoX.AppInfo;

namespace Cydevex.JukeDoX.UpdateCheck
{
	public class UpdateCheckerService : IUpdateChekerService
	{
		readonly UpdateCheker updateChecker;

		public UpdateCheckerService()
		{
			updateChecker = new UpdateCheker("http://updates.example/cgi-bin/JukeDoXUtils/LatestVersionCheckerV3.cgi?keycode=YOUR_KEYCODE");
		}

		public async Task ShowUpdateCheck()
		{
			var updateInfo=await updateChecker.CheckUpdate();
			if (updateInfo.HasError == false)
			{
				if (updateInfo.CheckUpdate(AppInfos.GetAppVer()))
				{
					// 更新があります
					var updateUri = updateInfo.UpdateUri;
					// Only an absolute http or https address reaches Process.Start. A missing,
					// relative or other-scheme value from the server ends in the error box
					// instead.
					if (updateUri != null && updateUri.IsAbsoluteUri &&
						(updateUri.Scheme == Uri.UriSchemeHttp || updateUri.Scheme == Uri.UriSchemeHttps))
					{
						Process.Start(updateUri.AbsoluteUri);
					}
					else
					{
						string errorText = "最新バージョン取得中にエラーが発生しました。";
						string errorTitle = "最新バージョン取得エラー";
						MessageBox.Show(errorText, errorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
					}
				}
				else
				{
					// 更新がありません
					string text = "現在お使いのJukeDoX3は最新です。";
					string title = "最新バージョンチェック";
					MessageBox.Show(text, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
			}
			else
			{
				string text = "最新バージョン取得中にエラーが発生しました。";
				string title = "最新バージョン取得エラー";
				// Only a connection failure adds a second line to the message; every other error
				// kind shows the generic text alone.
				if (updateInfo.Error == UpdateInfo.UpdateCheckError.ConnectionError)
				{
					text += System.Environment.NewLine;
					text += "サーバーに接続できませんでした。";
				}
				MessageBox.Show(text, title, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
	}
}
