namespace Cydevex.JukeDoX.AppInfo
{
    /// <summary>
    /// Licence texts of the components the application uses.
    /// </summary>
    public interface ILicenseInfo
    {
        string ANGLESharp { get; }
        string IKVM { get; }
        string NAudio { get; }
        string OpenXMLSDK { get; }
        string PDFBox { get; }
        string ReactiveProperty { get; }
        string Rx { get; }
        string UNITY { get; }
        string WindowsAPICodePack { get; }
    }
}
