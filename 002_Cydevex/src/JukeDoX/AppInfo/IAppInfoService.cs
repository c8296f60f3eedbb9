using System;

namespace Cydevex.JukeDoX.AppInfo
{
    /// <summary>
    /// アプリの製品名、バージョン、著作権表示
    /// </summary>
    public interface IAppInfoService
    {
        string GetAppProduct();
        Version GetAppVer();
        string GetAppCopyright();
    }
}
