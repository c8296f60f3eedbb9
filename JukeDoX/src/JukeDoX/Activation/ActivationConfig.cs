/*
 * Supplies the fixed settings an activation component reads: where activation data is kept on disk
 * and in the registry, how long an activation and a code stay valid, the encoding key, and the
 * subject, address and product text used for online activation. Every value is set once in the
 * constructor and exposed through get-only properties, so nothing changes after construction. The
 * file path, registry key and product text are built from the app folder service and AppInfos at
 * that moment.
 */
using Cydevex.JukeDoX.AppInfo;
using Cydevex.Activation;
using System;
using System.IO;

namespace Cydevex.JukeDoX.Activation
{
    public class ActivationConfig : IActivationConfig
    {
        private readonly IAppFolderService appfolder;


        public ActivationConfig(IAppFolderService appfolder)
        {
            this.appfolder = appfolder;

            this.IsInSpecialMode = false;
            // The activation file is placed directly in the user's roaming folder returned by the
            // service passed in.
            this.ActivationFilePath = GetDefaultActivationFilePath(appfolder);
            // ActivationLimit spans 30 days, while CodeLimit below allows only 3.
            this.ActivationLimit = TimeSpan.FromDays(30);
            this.ActivationRegistryKey = GetDefaultActivationRegistryKey();
            this.ActivationRegistryName = "Data";
            this.EncodeKey = "ENCODE_KEY_PLACEHOLDER";
            this.OnlineActivationSubject = "JukeDoX3個人向け登録";
            this.OnlineActivationURL = GetDefaultOnlineActivationURL();
            this.Productinfo = GetDefaultProductinfo();
            this.CodeLimit = TimeSpan.FromDays(3);
        }


        private static string GetDefaultActivationFilePath(IAppFolderService appfolder)
        {
            var folder = appfolder.UserRomingFolder;
            var file = "info.dll";
            var result = Path.Combine(folder, file);
            return result;
        }


        private static string GetDefaultActivationRegistryKey()
        {
            var company = AppInfos.GetAppCompany();
            var product = AppInfos.GetAppProduct();
            // The result is a registry path with no hive prefix; for company "A" and product "B"
            // it reads Software\A\B.
            return $@"Software\{company}\{product}";
        }


        private static Uri GetDefaultOnlineActivationURL() =>
            new Uri("http://www.vendor.example/cgi-bin/JukeDoXUtils/MailRedirect.cgi");


        private static string GetDefaultProductinfo()
        {
            var product = AppInfos.GetAppProduct();
            var ver = AppInfos.GetAppVer().ToString();
            // Product name and version text are joined by one space, so product "P" with version
            // text "1.2" gives "P 1.2".
            return $"{product} {ver}";
        }


        public bool IsInSpecialMode { get; }
        public string ActivationFilePath { get; }
        public TimeSpan ActivationLimit { get; }
        public string ActivationRegistryKey { get; }
        public string ActivationRegistryName { get; }
        public string EncodeKey { get; }
        public string OnlineActivationSubject { get; }
        public Uri OnlineActivationURL { get; }
        public string Productinfo { get; }
        public TimeSpan CodeLimit { get; }
    }
}
