/*
 * Holds the license texts of bundled third-party libraries as read-only strings, one per library,
 * taken from the project's embedded resources so callers can read them through ILicenseInfo.
 */
namespace Cydevex.JukeDoX.AppInfo
{
    class LicenseInfo : ILicenseInfo
    {
        /// <summary>
        /// Auto-property initializers run at construction, so every text is fetched when an
        /// instance is created, not on first access.
        /// </summary>
        public string ANGLESharp { get; } = JukeDoX.Properties.Resources.ANGLESharp_LICENSE;
        public string IKVM { get; } = JukeDoX.Properties.Resources.IKVM_LICENSE;
        public string NAudio { get; } = JukeDoX.Properties.Resources.NAudio_license;
        public string OpenXMLSDK { get; } = JukeDoX.Properties.Resources.OpenXMLSDK_LICENSE;
        public string PDFBox { get; } = JukeDoX.Properties.Resources.PDFBox_LICENSE_2_0;
        public string ReactiveProperty { get; } = JukeDoX.Properties.Resources.ReactiveProperty_LICENSE;
        public string Rx { get; } = JukeDoX.Properties.Resources.Rx_LICENSE;
        public string UNITY { get; } = JukeDoX.Properties.Resources.UNITY_LICENSE;
        public string WindowsAPICodePack { get; } = JukeDoX.Properties.Resources.Windows_API_Code_Pack_LICENCE;
    }
}
