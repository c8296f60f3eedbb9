using System;

namespace Cydevex.JukeDoX.AppInfo
{
    /// <summary>
    /// The application's product name, version and copyright.
    /// </summary>
    public interface IAppInfoService
    {
        string GetAppProduct();
        Version GetAppVer();
        string GetAppCopyright();
    }
}
