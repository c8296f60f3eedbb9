using Cydevex.JukeDoX.AppInfo;
using System;

namespace Cydevex.JukeDoX.ViewModels
{
    /// <summary>
    /// Every value is read once in the constructor and exposed get-only, so nothing here raises
    /// change notifications.
    /// </summary>
    internal class AboutDialogViewModel
    {
        /// <summary>
        /// The title is a fixed literal, separate from AppName, so changing the product name from
        /// appinfo does not change the dialog title.
        /// </summary>
        public string Title { get; } = "JukeDoX3 個人向けについて";
        private readonly IAppInfoService appinfo;
        private readonly ILicenseInfo license;

        public AboutDialogViewModel(IAppInfoService appinfo, ILicenseInfo license)
        {
            this.appinfo = appinfo;
            this.license = license;
            AppName = appinfo.GetAppProduct();
            // The version is turned into text once, here, so a view shows the value as it was when
            // this object was created.
            AppVersion = appinfo.GetAppVer().ToString();
            AppCompany = appinfo.GetAppCopyright();
            // The credits appear in array order, nine entries in all. Each license text is read
            // from the ILicenseInfo member for that library at construction time. Adding a library
            // means adding an entry here and a matching member on ILicenseInfo.
            OssInfos = new[] {
                new OssInfo(
                    "AngleSharp",
                    new Uri("https://anglesharp.github.io/"),
                    "Copyright (c) 2013 - 2017 AngleSharp",
                    license.ANGLESharp
                ),
                new OssInfo(
                    "Open XML SDK",
                    new Uri("https://github.com/OfficeDev/Open-XML-SDK"),
                    "Copyright 2017 (c) Microsoft Corporation. All rights reserved.",
                    license.OpenXMLSDK
                ),
                new OssInfo(
                    "IKVM",
                    new Uri("https://www.ikvm.net/"),
                    "Copyright (C) 2002-2014 Taro Example",
                    license.IKVM
                ),
                new OssInfo(
                    "Apache PDFBox",
                    new Uri("https://pdfbox.apache.org/"),
                    "Copyright 2015 The Apache Software Foundation.",
                    license.PDFBox
                ),
                new OssInfo(
                    "UNITY",
                    new Uri("https://github.com/unitycontainer/unity"),
                    "Copyright (c) Microsoft.  All rights reserved.",
                    license.UNITY
                ),
                new OssInfo(
                    "Reactive Extensions",
                    new Uri("https://github.com/Reactive-Extensions/Rx.NET"),
                    "Copyright (c) .NET Foundation and Contributors",
                    license.Rx
                ),
                new OssInfo(
                    "ReactiveProperty",
                    new Uri("https://github.com/runceel/ReactiveProperty"),
                    "Copyright (c) 2016 Jiro Example, Saburo Example, Shiro Example",
                    license.ReactiveProperty
                ),
                new OssInfo(
                    "NAudio",
                    new Uri("https://github.com/naudio/NAudio"),
                    "(c) 2001 - 2017 Hanako Example",
                    license.NAudio
                ),
                new OssInfo(
                    "Windows API Code Pack for Microsoft .NET Framework",
                    new Uri("https://github.com/aybe/Windows-API-Code-Pack-1.1"),
                    "Copyright (c) Microsoft 2010",
                    license.WindowsAPICodePack
                )
            };
        }

        /// <summary>
        /// [Obsolete] makes the compiler warn at every call. This constructor sets only fixed name,
        /// version and company strings and leaves OssInfos, appinfo and license null.
        /// </summary>
        [Obsolete]
        public AboutDialogViewModel()
        {
            AppName = "JukeDoX Personal";
            AppVersion = "3.0.0.0";
            AppCompany = "Cydevex Inc.";
        }

        public string AppName { get; }

        public string AppVersion { get; }

        public string AppCompany { get; }

        public OssInfo[] OssInfos { get; }
    }

    /// <summary>
    /// Get-only auto-properties can be set only in a constructor, so the parameterless constructor
    /// leaves every member null for good.
    /// </summary>
    class OssInfo
    {
        //credits

        public OssInfo(string name, Uri uri, string copyRight, string license)
        {
            // Arguments are stored as given, with no null checks, so a null license text from
            // ILicenseInfo reaches License unchanged.
            Name = name;
            Uri = uri;
            CopyRight = copyRight;
            License = license;
        }

        public OssInfo() { }

        public string Name { get; }
        public Uri Uri { get;}
        public string CopyRight { get; }
        public string License { get; }
    }
}
