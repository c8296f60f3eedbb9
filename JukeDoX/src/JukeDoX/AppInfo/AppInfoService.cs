using System;

namespace Cydevex.JukeDoX.AppInfo
{
    /// <summary>
    /// Instance wrapper over the static AppInfos so callers can depend on IAppInfoService.
    /// </summary>
    public class AppInfoService : IAppInfoService
    {
        public string GetAppProduct()
        {
            return AppInfos.GetAppProduct();
        }

        public Version GetAppVer()
        {
            return AppInfos.GetAppVer();
        }

        public string GetAppCopyright()
        {
            return AppInfos.GetAppCopyright();
        }
    }
}
