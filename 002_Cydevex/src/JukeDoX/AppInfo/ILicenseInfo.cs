namespace Cydevex.JukeDoX.AppInfo
{
    /// <summary>
    /// 使用しているコンポーネントのライセンス文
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
