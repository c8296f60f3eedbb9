namespace Cydevex.JukeDoX.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Cydevex.JukeDoX.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   このクラスを使用して、すべてのリソースの参照に対し、
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ANGLESharp_LICENSE {
            get {
                return ResourceManager.GetString("ANGLESharp_LICENSE", resourceCulture);
            }
        }
        
        internal static string IKVM_LICENSE {
            get {
                return ResourceManager.GetString("IKVM_LICENSE", resourceCulture);
            }
        }
        
        internal static string NAudio_license {
            get {
                return ResourceManager.GetString("NAudio_license", resourceCulture);
            }
        }
        
        internal static string OpenXMLSDK_LICENSE {
            get {
                return ResourceManager.GetString("OpenXMLSDK_LICENSE", resourceCulture);
            }
        }
        
        internal static string PDFBox_LICENSE_2_0 {
            get {
                return ResourceManager.GetString("PDFBox_LICENSE_2_0", resourceCulture);
            }
        }
        
        internal static string ReactiveProperty_LICENSE {
            get {
                return ResourceManager.GetString("ReactiveProperty_LICENSE", resourceCulture);
            }
        }
        
        internal static string Rx_LICENSE {
            get {
                return ResourceManager.GetString("Rx_LICENSE", resourceCulture);
            }
        }
        
        internal static string UNITY_LICENSE {
            get {
                return ResourceManager.GetString("UNITY_LICENSE", resourceCulture);
            }
        }
        
        internal static string Windows_API_Code_Pack_LICENCE {
            get {
                return ResourceManager.GetString("Windows_API_Code_Pack_LICENCE", resourceCulture);
            }
        }
    }
}
