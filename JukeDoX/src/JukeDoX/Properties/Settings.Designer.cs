namespace Cydevex.JukeDoX.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Cydevex.JukeDoX.Documents.ReaderSetting ReaderSetting {
            get {
                return ((global::Cydevex.JukeDoX.Documents.ReaderSetting)(this["ReaderSetting"]));
            }
            set {
                this["ReaderSetting"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Cydevex.JukeDoX.Voices.VoiceSetting VoiceSetting {
            get {
                return ((global::Cydevex.JukeDoX.Voices.VoiceSetting)(this["VoiceSetting"]));
            }
            set {
                this["VoiceSetting"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Cydevex.Audio.EncodeSetting EncodeSetting {
            get {
                return ((global::Cydevex.Audio.EncodeSetting)(this["EncodeSetting"]));
            }
            set {
                this["EncodeSetting"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Cydevex.JukeDoX.Playback.PlaybackSetting PlaybackSetting {
            get {
                return ((global::Cydevex.JukeDoX.Playback.PlaybackSetting)(this["PlaybackSetting"]));
            }
            set {
                this["PlaybackSetting"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Cydevex.JukeDoX.Recording.RecordingSetting RecordingSetting {
            get {
                return ((global::Cydevex.JukeDoX.Recording.RecordingSetting)(this["RecordingSetting"]));
            }
            set {
                this["RecordingSetting"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Cydevex.JukeDoX.Documents.ViewSetting ViewSetting {
            get {
                return ((global::Cydevex.JukeDoX.Documents.ViewSetting)(this["ViewSetting"]));
            }
            set {
                this["ViewSetting"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Cydevex.JukeDoX.WindowManaging.WindowSetting WindowSetting {
            get {
                return ((global::Cydevex.JukeDoX.WindowManaging.WindowSetting)(this["WindowSetting"]));
            }
            set {
                this["WindowSetting"] = value;
            }
        }
        
        public Settings() {
        }
    }
}
