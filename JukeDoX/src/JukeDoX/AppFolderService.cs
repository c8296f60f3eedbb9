/*
 * Builds the application's working folders, one under the executable folder and one each under
 * ProgramData, roaming AppData, local AppData and the temp path. Each folder except the executable
 * folder ends in a company and product subfolder. The constructor creates all of them at once and
 * keeps their full paths. DeleteTemp removes the files under the temp folder, and Dispose runs
 * that cleanup once.
 */
using Cydevex.JukeDoX.AppInfo;
using System;
using System.IO;

namespace Cydevex.JukeDoX
{
    /// <summary>アプリのフォルダを管理するサービス</summary>
    /// <remarks>
    /// アプリ終了時にTempフォルダ内のファイルを削除します。
    /// アプリでマシン共通で扱うファイルについては、%ProgramData%\{会社名}\{製品名}に配置します。
    /// 個人でのみ扱うファイルは、%APPDATA%\{会社名}\{製品名}または%LOCALAPPDATA%\{会社名}\{製品名}に配置します。
    /// </remarks>
    class AppFolderService : IAppFolderService, IDisposable
    {
        /// <summary>会社名</summary>
        private static readonly string company = AppInfos.GetAppCompany();

        /// <summary>製品名</summary>
        private static readonly string product = AppInfos.GetAppProduct();

        /// <summary>AppFolderServiceのコンストラクタ</summary>
        public AppFolderService()
        {
            // CreateDirectory leaves an existing folder alone and returns its info, so each
            // property ends up as a full path to a folder that exists. An exception here
            // propagates out of the constructor.
            this.ExeFolder = Directory.CreateDirectory(AppInfos.GetAppExeFolder()).FullName;
            this.SystemFolder = Directory.CreateDirectory(
                GetAppFolder(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData))).FullName;
            this.UserRomingFolder = Directory.CreateDirectory(
                GetAppFolder(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))).FullName;
            this.UserLocalFolder = Directory.CreateDirectory(
                GetAppFolder(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData))).FullName;
            this.TempFolder = Directory.CreateDirectory(GetAppFolder(Path.GetTempPath())).FullName;
        }

        /// <summary>アプリの実行フォルダ</summary>
        public String ExeFolder { get; private set; }

        /// <summary>共通アプリの作業フォルダ</summary>
        public String SystemFolder { get; private set; }

        /// <summary>ユーザーローミングの作業フォルダ</summary>
        public String UserRomingFolder { get; private set; }

        /// <summary>ユーザーローカルの作業フォルダ</summary>
        public String UserLocalFolder { get; private set; }

        /// <summary>一時フォルダ内の作業フォルダ</summary>
        public String TempFolder { get; private set; }

        /// <summary>ベースフォルダからアプリ作業フォルダを取得する</summary>
        /// <param name="baseFolder">ベースフォルダの絶対パス</param>
        /// <returns>アプリ作業フォルダの絶対パス</returns>
        private static String GetAppFolder(String baseFolder)
        {
            // The special-folder and temp-path values passed in are absolute. A relative base
            // would place the folders under the current directory, so it is rejected with
            // ArgumentException.
            if (!Path.IsPathRooted(baseFolder))
            {
                throw new ArgumentException();
            }

            // For a base of C:\ProgramData this yields C:\ProgramData\{company}\{product}, using
            // the static names read once per process.
            return Path.Combine(baseFolder, company, product);
        }

        /// <summary>Tempフォルダにあるファイルを、再帰的に削除する</summary>
        public void DeleteTemp()
        {
            // The lock serializes concurrent calls, including the one made from Dispose.
            lock (thisLock)
            {
                var di = new System.IO.DirectoryInfo(this.TempFolder);
                // Only files are deleted; the subfolders stay. A file that cannot be deleted, for
                // example one still open, is skipped silently so the rest are still removed.
                foreach (var fi in di.EnumerateFiles("*", System.IO.SearchOption.AllDirectories))
                {
                    try
                    {
                        fi.Delete();
                    }
                    catch (Exception)
                    {

                    }
                }
                // Makes sure TempFolder exists when the call returns.
                Directory.CreateDirectory(this.TempFolder);
            }
        }

        #region IDisposable メンバー

        /// <summary>Tempフォルダ削除の排他用オブジェクト</summary>
        private readonly Object thisLock = new Object();

        #region IDisposable Support
        /// <summary>多重開放を避けるフラグ</summary>
        private bool disposedValue = false;

        /// <summary>非公開の破棄メソッド</summary>
        /// <param name="disposing">マネージオブジェクトの開放要否</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing, so cleanup runs at most once.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Temp files are deleted only on an explicit Dispose; the finalizer passes
                    // false and skips this step.
                    this.DeleteTemp();
                }

                disposedValue = true;
            }
        }

        /// <summary>開放メソッド</summary>
        public void Dispose()
        {
            // このコードは変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
            // After an explicit Dispose the finalizer is not needed, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer only marks the instance as disposed; it never deletes files.
        /// </summary>
        ~AppFolderService()
        {
            Dispose(false);
        }
        #endregion
        #endregion
    }
}
