/*
 * Writes recorded wave data to a freshly named file in the application's temp folder through the
 * voice encoder and hands back the resulting path.
 */
using System.IO;
using Cydevex.Audio;
using Cydevex.JukeDoX;

namespace Cydevex.JukeDoX.Recording
{
	/// <summary>
	/// 一時ファイルの情報を提供するクラスです。
	/// </summary>
	internal class RecordingCacheService : IRecordingCacheService
	{
		private readonly IAppFolderService appfolder;
		private readonly VoiceEncoder encoder;
		private readonly DirectoryInfo dinfo;
		public RecordingCacheService(IAppFolderService appfolder, VoiceEncoder encoder)
		{
			this.appfolder = appfolder;
			this.encoder = encoder;
			dinfo = new DirectoryInfo(this.appfolder.TempFolder);
		}
		
		/// <summary>
		/// 波形データを一時ファイルに出力し、そのパスを返します。
		/// </summary>
		/// <param name="wave"></param>
		public string WriteCache(byte[] wave)
		{
			// ユニークなファイル名を取得します。
			var filePath = GetCachePath();
			// The returned string is whatever SaveWave gives back for this path, not necessarily
			// filePath itself.
			return encoder.SaveWave(wave, filePath);
		}

		/// <summary>
		/// Picks a random name under TempFolder and calls itself again until it finds a name that
		/// no existing file already uses.
		/// </summary>
		string GetCachePath()
		{
			string dir = appfolder.TempFolder;
			string filename = Path.GetRandomFileName();
			string path = Path.Combine(dir, filename);
			if (File.Exists(path) == false)
			{
				return path;
			}
			else
			{
				return GetCachePath();
			}
		}
	}
}
